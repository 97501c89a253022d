/*
 * Shows the user's messages in a swipeable list backed by a MessageBoxViewModel, which the page
 * creates and binds to itself. Tapping an item opens a modal detail page whose delete and read
 * events are passed back into the view model. When a swipe ends, the page records the swiped
 * item's index. The delete tap then asks for confirmation, calls the API client and removes the
 * message locally only when the call succeeds. Both tap handlers share the isTapped flag, so taps
 * are ignored while a delete confirmation is pending.
 */
using System;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageBoxPage : ContentPage
    {
        private readonly MessageBoxViewModel viewModel = new MessageBoxViewModel();

        /// <summary>
        /// A value of -1 means no swipe has ended on an item, and the delete handler only acts when
        /// the index is 0 or more.
        /// </summary>
        private int itemIndex = -1;

        private bool isTapped;

        public MessageBoxPage()
        {
            InitializeComponent();

            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            // Reloads the list each time the page appears, so it reflects deletions and reads.
            viewModel.ItemsSourceRefresh();

            base.OnAppearing();
        }

        private void HandleDeleteMessage(object sender, System.EventArgs e)
        {
            viewModel.DeleteMessage((ReadMessageModel)sender);
        }

        private void HandleReadMessage(object sender, System.EventArgs e)
        {
            viewModel.ReadMessage((ReadMessageModel)sender);
        }

        private void ListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            if (e.ItemData is ReadMessageModel selectedItemData)
            {
                var page = new MessageDetailPage(selectedItemData);

                // The handlers cast the sender to ReadMessageModel, so the detail page must raise
                // these events with the message as sender.
                page.DeleteSucceeded += HandleDeleteMessage;
                page.ReadSucceeded += HandleReadMessage;

                Navigation.PushModalAsync(page);
            }

            isTapped = false;
        }

        private void lstMessages_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            lstMessages.RefreshListViewItem(-1, -1, false);
            lstMessages.ForceLayout();
        }

        private void LstMessages_OnSwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            itemIndex = e.ItemIndex;
        }

        private void LstMessages_OnSwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            // Clearing the index when a swipe starts means a delete tap during a swipe in progress
            // deletes nothing.
            itemIndex = -1;
        }

        private void pullToRefresh_Refreshing(object sender, System.EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;

            viewModel.ItemsSourceRefresh();

            pullToRefresh.IsRefreshing = false;
        }

        private async void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            if (isTapped) return;

            isTapped = true;

            if (await DisplayAlert(Properties.Resources.Warning, Properties.Resources.ConfirmDeleteMessage, Properties.Resources.Yes, Properties.Resources.No)
                && itemIndex >= 0)
            {
                // The list changes only when the API result's Data is true; otherwise an error is
                // shown and the list stays unchanged.
                if (App.DranoLixApiClient.DeleteMessage(viewModel.Messages[itemIndex].MessageUserId).Data)
                {
                    viewModel.DeleteMessage(viewModel.Messages[itemIndex]);
                }
                else
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.CantDeleteMessage, Properties.Resources.Ok);
                }
            }

            // Runs whether or not the user confirmed, closing the swipe and clearing the index so
            // a later tap cannot delete the same row.
            lstMessages.ResetSwipe(false);
            itemIndex = -1;
            isTapped = false;
        }
    }
}
