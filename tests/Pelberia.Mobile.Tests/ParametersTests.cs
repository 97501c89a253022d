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
            var app = AppHost.Start();
            App.DranoLixApiClient.User = new UserWithSettings { Username = "00123", DataWithPreview = true };
            var page = new ParametersPage();
            var layout = page.Named<StackLayout>("LayoutDataWithPreview");
            Assert.True(layout.IsVisible);
            var previewSwitch = layout.Descendants().OfType<SfSwitch>().Single();
            Assert.False(previewSwitch.IsOn);

            previewSwitch.SendToggled();

            Assert.True(App.GlobalOptions.DataWithPreview);
            Assert.IsType<NavigationPage>(app.MainPage);
            AppHost.Start(Application.PropertiesFolder);
            Assert.True(App.GlobalOptions.DataWithPreview);

            App.DranoLixApiClient.User = new UserWithSettings { Username = "00124", DataWithPreview = false };
            Assert.False(new ParametersPage().Named<StackLayout>("LayoutDataWithPreview").IsVisible);
        }
    }
}
