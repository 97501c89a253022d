using System.Linq;
using Pelberia.Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class ShellTests
    {
        [Fact]
        public void Login_with_good_credentials_opens_FramePage_and_saves_the_last_user()
        {
            var frame = Assert.IsType<FramePage>(AppHost.LogIn());
            Assert.Equal("00123", App.GlobalOptions.LastEmployeeCode);
            Assert.Equal("Chantier1", App.GlobalOptions.LastPassword);
            Assert.Equal("Marc", App.CurrentUser.FirstName);
        }
    }
}
