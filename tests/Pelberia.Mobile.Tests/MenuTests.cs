using System.Linq;
using System.Windows.Input;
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
        private static void TapCommand(Element root, ICommand command)
        {
            var view = root.Descendants().OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(g => g.Command == command));
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First(g => g.Command == command).SendTapped(view);
        }

        [Fact]
        public void Menu_squares_open_their_page_or_the_jobs_site()
        {
            var app = AppHost.Start();
            App.DranoLixApiClient.User = new UserWithSettings { Username = "00123" };
            var menu = new MenuView();
            app.MainPage = new NavigationPage(new ContentPage { Content = menu });
            var viewModel = (MenuViewModel)menu.BindingContext;

            TapCommand(menu, viewModel.SettingsCommand);
            Assert.IsType<ParametersPage>(app.MainPage.Navigation.ModalStack.Last());

            TapCommand(menu, viewModel.JobsCommand);
            Assert.Equal("https://www.company.example/postes/", Browser.Opened.Last().ToString());
        }
    }
}
