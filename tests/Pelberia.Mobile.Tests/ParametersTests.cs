/*
 * Opens the parameters page and turns on the data-with-preview switch. It checks that the option
 * is set, that the main page becomes a NavigationPage and that the choice survives a restart. User
 * 00124 does not see the switch.
 */
using System.Linq;
using Pelberia.Mobile.Views.Profile;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class ParametersTests
    {
        [Fact]
        public void Data_with_preview_switch_is_offered_to_preview_users_and_saves_the_choice()
        {
            var page = AppHost.OpenParameters();
            var app = Application.Current;
            var layout = page.Named<StackLayout>("LayoutDataWithPreview");
            Assert.True(layout.IsVisible);
            var previewSwitch = layout.Descendants().OfType<SfSwitch>().Single();
            Assert.False(previewSwitch.IsOn);

            previewSwitch.SendToggled();

            Assert.True(App.GlobalOptions.DataWithPreview);
            Assert.IsType<NavigationPage>(app.MainPage);
            // Restarting from the same properties folder shows that the choice was written to the
            // saved properties and is not only held in memory.
            AppHost.Start(Application.PropertiesFolder);
            Assert.True(App.GlobalOptions.DataWithPreview);

            Assert.False(AppHost.OpenParameters("00124", "Contremaitre1").Named<StackLayout>("LayoutDataWithPreview").IsVisible);
        }
    }
}
