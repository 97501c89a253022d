/*
 * Checks that the open page's colours follow the phone theme when the app resumes. The user name
 * box turns dark under the dark theme and back to white under the light one.
 */
using Pelberia.Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class ThemeTests
    {
        [Fact]
        public void Phone_theme_swaps_the_colours_of_the_open_page_when_the_app_resumes()
        {
            var app = AppHost.Start();
            var userName = ((LoginPage)app.Shown()).Named<Entry>("txtUserName");
            Assert.Equal(Color.FromHex("#FFFFFF"), userName.BackgroundColor);

            app.RequestedTheme = OSAppTheme.Dark;
            app.SendResume();
            Assert.Equal(Color.FromHex("#36374B"), userName.BackgroundColor);

            app.RequestedTheme = OSAppTheme.Light;
            app.SendResume();
            Assert.Equal(Color.FromHex("#FFFFFF"), userName.BackgroundColor);
        }
    }
}
