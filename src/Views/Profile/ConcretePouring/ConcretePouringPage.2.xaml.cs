using Pelberia.Mobile.Services.Api;
using Pelberia.Mobile.ViewModels.Profile;
using Pelberia.Mobile.Views.Common;
using Pelberia.Mobile.Views.Profile.ConcretePouring.ForgeRoom;
using Pelberia.Mobile.Views.Profile.ConcretePouring.Request;
using Pelberia.Mobile.Views.Profile.ConcretePouring.TA;
using Pelberia.Mobile.Views.Profile.ConcretePouring.TC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringPage : ContentPage
    {
        public ConcretePouringPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
