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
            var app = AppHost.Start();
            App.DranoLixApiClient.User = new UserWithSettings { Username = "00123", FirstName = "Marc", LastName = "Roy" };
            var page = new LanguagePage();
            var list = page.Named<SfListView>("lstLanguages");
            var english = ((LanguageModel[])list.ItemsSource).Single(l => l.Code == "en-US");

            // Refusé : rien ne change.
            list.SendItemTapped(english);
            Assert.Equal("Voulez-vous vraiment changer la langue de l'application?", Page.Alerts.Last().Message);
            Assert.Equal("fr-CA", App.GlobalOptions.UserLanguage);
            Assert.IsNotType<NavigationPage>(app.MainPage);

            Page.AlertReply = alert => alert.Accept;
            try
            {
                list.SendItemTapped(english);
            }
            finally
            {
                Page.AlertReply = null;
            }

            Assert.Equal("en-US", App.GlobalOptions.UserLanguage);
            Assert.IsType<NavigationPage>(app.MainPage);
            app = AppHost.Start(Application.PropertiesFolder);
            Assert.Equal("Log in", app.Shown().Named<Button>("ButLogin").Text);
        }
    }
}
