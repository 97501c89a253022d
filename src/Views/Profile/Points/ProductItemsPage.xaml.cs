/*
 * Lets the user fill a cart with products paid for in points, keeps the cart within the remaining
 * balance, and confirms the purchase. All handlers share one isTapped flag, so a tap that comes
 * while any handler is still running is ignored. Buying asks for confirmation, calls Buy on the
 * view model, reloads the balance, resets quantities and closes the modal.
 */
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using System;
using System.Linq;
using Syncfusion.XForms.Buttons;
using Pelberia.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Points
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductItemsPage : ContentPage
    {
        readonly ItemProductsViewModel viewModel = new ItemProductsViewModel();
        private bool isTapped;

        public ProductItemsPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        private async void AddQuantity_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            if (sender is SfButton btn && btn.CommandParameter is TransactionPointTypeModel obj)
            {
                // An item is added only if it fits the balance. For example, a cart of two
                // 50-point items (100) plus a 30-point item gives 130; with 120 remaining the
                // alert is shown, while with exactly 130 the item is added.
                if (viewModel.CartItems.Sum(x => x.Quantity * x.Points) + obj.Points > viewModel.RemainingPoints)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.InsufficientPoints, Properties.Resources.Ok);
                }
                else
                {
                    viewModel.AddItem(obj);
                }
            }
            isTapped = false;
        }

        private async void BtnBuy_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            // IsRunning is set before the confirmation dialog, so it stays on while the user
            // decides, and it is cleared after every outcome.
            viewModel.IsRunning = true;
            if (await DisplayAlert(Properties.Resources.Warning, Properties.Resources.DoYouReallyWantTransferPoints, Properties.Resources.Yes, Properties.Resources.No))
            {
                if (viewModel.Buy())
                {
                    await DisplayAlert(Properties.Resources.Success, Properties.Resources.PointsTransferSuccessfullyCompleted + Environment.NewLine + Environment.NewLine + Properties.Resources.MessageSentWhenTransactionCompleted, Properties.Resources.Ok);
                    // After a successful buy, the balance is fetched again from the API rather
                    // than computed from the cart.
                    viewModel.RemainingPoints = App.DranoLixApiClient.GetRemainingPointsFromCurrentUser().Data;
                    viewModel.ItemProducts.ForEach(x => x.Quantity = 0);
                    // The flag must be cleared here, because Back_OnTapped returns at once while
                    // it is set and the page would stay open.
                    isTapped = false;
                    Back_OnTapped(null, null);
                }
                else
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.AnErrorHasOccurred, Properties.Resources.Ok);
                }
            }
            viewModel.IsRunning = false;
            isTapped = false;
        }

        private void OpenCart_OnTapped(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            cartPopup.Show();
            isTapped = false;
        }

        private async void Back_OnTapped(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            await Navigation.PopModalAsync();
            isTapped = false;
        }

        private void Deleting_OnTapped(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            // Only a TappedEventArgs whose Parameter is a TransactionPointTypeModel removes
            // anything; other taps just reset the flag.
            if (e is TappedEventArgs item)
            {
                if (item.Parameter is TransactionPointTypeModel trx)
                {
                    viewModel.RemoveItem(trx.Id);
                }
            }
            isTapped = false;
        }
    }

}
