/*
 * Logs in and taps two menu squares. The settings square pushes the parameters page as a modal,
 * and the jobs square opens the browser instead of a page.
 */
using System.Linq;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Menu;
using Pelberia.Mobile.Views.Profile;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Menu_squares_open_their_page_or_the_jobs_site()
        {
            var menu = ((Views.FramePage)AppHost.LogIn()).Descendants().OfType<MenuView>().Single();
            var app = Application.Current;
            var viewModel = (MenuViewModel)menu.BindingContext;

            menu.Tap(g => g.Command == viewModel.SettingsCommand);
            Assert.IsType<ParametersPage>(app.MainPage.Navigation.ModalStack.Last());

            // The browser stub records each URL it opens, so the last entry is the jobs site.
            menu.Tap(g => g.Command == viewModel.JobsCommand);
            Assert.Equal("https://www.company.example/postes/", Browser.Opened.Last().ToString());
        }
    }
}
