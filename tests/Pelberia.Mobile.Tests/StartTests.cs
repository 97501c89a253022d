/*
 * Covers the first launch. A fresh start shows LoginPage in French with default options, and a
 * language saved in the options is applied on the next start. A refused login leaves the user on
 * the page with an alert, and nothing is saved.
 */
using System.Linq;
using Pelberia.Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class StartTests
    {
        [Fact]
        public void Fresh_install_shows_LoginPage_in_French_then_in_the_saved_language()
        {
            var app = AppHost.Start();
            var login = Assert.IsType<LoginPage>(app.Shown());
            Assert.Equal("Se connecter", login.Named<Button>("ButLogin").Text);
            Assert.Equal("Mot de passe", login.Named<Entry>("txtPassword").Placeholder);
            Assert.Equal("fr-CA", App.GlobalOptions.UserLanguage);
            Assert.True(App.GlobalOptions.RememberLastUser);

            // The language is saved through SaveGlobalOptions, so the start on the properties
            // folder reads it back and the login button shows in Spanish.
            App.GlobalOptions.UserLanguage = "es-ES";
            App.SaveGlobalOptions();
            app = AppHost.Start(Application.PropertiesFolder);
            Assert.Equal("Iniciar sesión", app.Shown().Named<Button>("ButLogin").Text);
        }

        [Fact]
        public void Login_that_fails_says_so_clears_the_password_and_stays_on_the_page()
        {
            var app = AppHost.Start();
            var login = (LoginPage)app.Shown();
            login.Named<Entry>("txtUserName").Text = "00123";
            login.Named<Entry>("txtPassword").Text = "secret";

            login.Named<Button>("ButLogin").SendClicked();
            Assert.True(Device.WaitForIdle());

            var alert = Page.Alerts.Last();
            Assert.Equal("Désolé", alert.Title);
            Assert.StartsWith("Le code d'employé ou le mot de passe est incorrect.", alert.Message);
            Assert.Equal(string.Empty, login.Named<Entry>("txtPassword").Text);
            // No modal page was pushed and no employee code was kept, since the last user is saved
            // only by a successful login.
            Assert.Empty(app.MainPage.Navigation.ModalStack);
            Assert.Null(App.GlobalOptions.LastEmployeeCode);
        }
    }
}
