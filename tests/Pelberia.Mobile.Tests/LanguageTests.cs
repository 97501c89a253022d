/*
 * Drives the language choice from the settings page through its confirmation alert, first refused
 * and then accepted. It then restarts the app on the same properties folder to check that the
 * choice was saved and the screen text is in English.
 */
using System.Linq;
using Pelberia.Mobile.Views.Profile;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void Choosing_a_language_asks_then_saves_it_and_restarts_in_that_language()
        {
            var parameters = AppHost.OpenParameters();
            var app = Application.Current;
            parameters.Tap(g => g.Command == ((SettingsViewModel)parameters.BindingContext).LanguageCommand);
            var page = Assert.IsType<LanguagePage>(app.Shown());
            var list = page.Named<SfListView>("lstLanguages");
            var english = ((LanguageModel[])list.ItemsSource).Single(l => l.Code == "en-US");

            // Refusé : rien ne change.
            list.SendItemTapped(english);
            // With no AlertReply set, the confirmation is taken as refused, so the saved language
            // and the shown page stay unchanged.
            Assert.Equal("Voulez-vous vraiment changer la langue de l'application?", Page.Alerts.Last().Message);
            Assert.Equal("fr-CA", App.GlobalOptions.UserLanguage);
            Assert.Same(page, app.Shown());

            Page.AlertReply = alert => alert.Accept;
            try
            {
                list.SendItemTapped(english);
            }
            finally
            {
                // Reset in finally, so a failing tap cannot leave later alerts in other tests
                // auto-accepted.
                Page.AlertReply = null;
            }

            Assert.Equal("en-US", App.GlobalOptions.UserLanguage);
            Assert.IsType<NavigationPage>(app.MainPage);
            Assert.IsType<Views.FramePage>(app.Shown());
            // Passing the existing folder skips the server reset and keeps the saved properties,
            // as a phone restart would.
            app = AppHost.Start(Application.PropertiesFolder);
            Assert.Equal("en-US", Properties.Resources.Culture.Name);
            Assert.Contains(app.Shown().Descendants().OfType<Label>(), l => l.Text == "Settings");
        }
    }
}
