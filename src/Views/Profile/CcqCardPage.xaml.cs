/*
 * Binds the page to a CCQCardViewModel, reloads its items with a busy layout shown each time the
 * page appears, and opens a picture page modally from the camera button.
 */
using Pelberia.Mobile.ViewModels.Profile;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CcqCardPage : ContentPage
    {
        readonly CCQCardViewModel viewModel = new CCQCardViewModel();
        /// <summary>
        /// Set while the modal push is awaited, so extra taps are ignored until the push finishes.
        /// </summary>
        bool isTapped;
        public CcqCardPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ItemSourceRefresh();
        }

        private async void CameraButton_OnClicked(object sender, EventArgs e)
        {
            if(isTapped){
                return;
            }
            isTapped = true;
            await Navigation.PushModalAsync(new CCQCardPicturePage());
            isTapped = false;
        }

        private void ItemSourceRefresh()
        {
            SetIsBusy(true);
            // The task only queues work back onto the main thread, so the refresh and hiding of
            // the busy layout run there after this method returns.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                    viewModel.ItemSourceRefresh();

                    SetIsBusy(false);
                });
            });
        }

        private void SetIsBusy(bool isBusy)
        {   
    
            aiLayout.IsVisible = isBusy;
        }

    }
}
