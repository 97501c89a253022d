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

            App.GlobalOptions.UserLanguage = "es-ES";
            App.SaveGlobalOptions();
            app = AppHost.Start(Application.PropertiesFolder);
            Assert.Equal("Iniciar sesión", app.Shown().Named<Button>("ButLogin").Text);
        }
    }
}
