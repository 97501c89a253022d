/*
 * Disables the device back button on this page.
 */
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    public partial class ConcretePouringPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            // True marks the press as handled, so no back navigation happens.
            return true;
        }
    }
}
