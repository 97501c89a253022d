/*
 * Shows one message in a modal page, marks it read on the server when the page appears, and lets
 * the user delete it, reply, open links or open training content. The tap handlers share one
 * isTapped flag, so a second tap is ignored while an earlier action is still running. Read and
 * delete outcomes go to the page's owner through ReadSucceeded and DeleteSucceeded, with the
 * message as the event sender.
 */
using System;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile;
using Pelberia.Mobile.Views.Formations;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetailPage : ContentPage
    {
        private readonly MessageDetailViewModel viewModel;
        /// <summary>
        /// Shared guard set by every handler below; while it is true, further taps do nothing.
        /// </summary>
        private bool isTapped;

        public MessageDetailPage(ReadMessageModel message)
        {
            InitializeComponent();
            this.viewModel = new MessageDetailViewModel(message);
            BindingContext = viewModel;
        }

        public event EventHandler DeleteSucceeded;
        public event EventHandler ReadSucceeded;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The server is asked to mark the message read only when the message was found and has
            // no ReadOn time; this check runs on every appearance.
            if (viewModel.NotFound == false && viewModel.Message.ReadOn == null)
            {
                // A Data value of 1 counts as success; any other value leaves the counter
                // unchanged and raises no event.
                if(App.DranoLixApiClient.UpdateMessageToRead(viewModel.Message.MessageUserId)
                    .Data == 1)
                {
                    // Lowers the app-wide unread count, for example from 5 to 4.
                    App.ViewModel.NbMessage -= 1;
                    OnReadSucceeded(this.viewModel.Message);
                }
            }
        }

        #region Events

        private async void btnDeleteMessage_Clicked(object sender, EventArgs e)
        {
            if (this.isTapped == true)
            {
                return;
            }
            // Set before the confirmation dialog is awaited, so tapping delete again while the
            // dialog is open does nothing.
            this.isTapped = true;
           
            var result = await this.DisplayAlert(Properties.Resources.Warning, Properties.Resources.ConfirmDeleteMessage, Properties.Resources.Yes, Properties.Resources.No);

            if (result == true)
            {
                var apiResult = App.DranoLixApiClient.DeleteMessage(this.viewModel.Message.MessageUserId);

                if (apiResult.Data == true)
                {
                    // Listeners are notified before the page is closed.
                    OnDeleteSucceeded(this.viewModel.Message);
                    await this.Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.CantDeleteMessage, Properties.Resources.Ok);
                }
            }
            // Reached whether the user confirmed or cancelled, releasing the guard.
            this.isTapped = false;
        }

        private async void btnReply_Clicked(object sender, EventArgs e)
        {
            if (this.viewModel.Message.CanReply == false)
            {
                return;
            }
            if (isTapped == true)
            {
                return;
            }
            isTapped = true;
            // The reply is built from the first entry of viewModel.Messages; the guard stays set
            // until the push completes.
            await Navigation.PushModalAsync(new WriteMessagePage(null, viewModel.Messages[0]));
            isTapped = false;
        }

        #endregion

        #region Methods

        private void OnDeleteSucceeded(ReadMessageModel message)
        {
            // The message, not the page, is passed as the event sender.
            this.DeleteSucceeded?.Invoke(message, EventArgs.Empty);
        }

        private void OnReadSucceeded(ReadMessageModel message)
        {
            this.ReadSucceeded?.Invoke(message, EventArgs.Empty);
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped == true)
            {
                return;
            }

            isTapped = true;
            // The sender is cast to Label, and its text is what gets handled as the link.
            LinkHelper.LinkClicked(((Label)sender).Text);
            isTapped = false;
        }

        private async void TrainingContent_OnTapped(object sender, EventArgs e)
        {
            // Acts only when the tap parameter is an int content id.
            if (isTapped == false && e is TappedEventArgs commandParameter && commandParameter.Parameter is int contentId)
            {
                isTapped = true;
                var mandatoryFormation = App.DranoLixApiClient.GetMandatoryContents();
                // If any mandatory contents exist, they are opened instead of the tapped content.
                if (mandatoryFormation.Data.Length > 0)
                {
                    await Navigation.PushModalAsync(new MandatoryContentPage());
                }
                else
                {
                    var formation = App.DranoLixApiClient.GetContentById(contentId);
                    // The category is the parent category id of the content's training, cast to
                    // CategoryEnum.
                    CategoryEnum category = (CategoryEnum)App.DranoLixApiClient
                        .GetParentCategoryIdFromTrainingId(formation.Data.TrainingId)
                        .Data;

                    await Navigation.PushModalAsync(new FormationDetail(contentId, category));
                }
                isTapped = false;
            }
        }

        #endregion
    }
}
