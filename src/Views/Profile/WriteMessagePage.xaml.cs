/*
 * Compose page for sending a new message or replying to one. The constructor builds a view model
 * from the dispatch id and the optional message, binds it, and hooks editor edits to the
 * characters-left counter and the send-button state. On send, the title, body and current user go
 * into a MessageModel, which goes to the reply or write API call depending on IsReply. An alert
 * reports the result, and the modal closes on success. A shared isTapped flag drops repeat taps
 * while a send or popup opening is under way.
 */
using System;
using Pelberia.Mobile.ViewModels.Profile;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WriteMessagePage : ContentPage
    {
        private readonly WriteMessageViewModel viewModel;
        /// <summary>
        /// Set before the work in btnSend_Clicked and ShowWorkers and cleared after it, so a second
        /// tap during an awaited send returns at once.
        /// </summary>
        private bool isTapped;

        public WriteMessagePage(int? dispatchId, ReadMessageModel message = null)
        {
            InitializeComponent();

            viewModel = new WriteMessageViewModel(dispatchId, message);

            BindingContext = viewModel;

            txtEditor.TextChanged += TxtEditor_TextChanged;
            // Fills the counter before the first edit, since TextChanged has not fired yet.
            SetCaractersLeft();
        }

        private async void btnSend_Clicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            MessageModel message = new MessageModel();
            message.Subject = txtTitle.Text;
            message.Message = txtEditor.Text;
            message.CreatedBy = App.CurrentUser.Username;
            message.DispatchId = viewModel.DispatchId;

            bool success = false;

            if (viewModel.IsReply)
            {
                // A reply is posted against the original message id, and the result's Data is read
                // as the success flag.
                success = App.DranoLixApiClient.ReplyMessage(viewModel.OriginalMessageId, message).Data;
            }
            else
            {
                success = App.DranoLixApiClient.WriteMessage(message).Data;
            }

            if (success)
            {
                await DisplayAlert(Properties.Resources.MessageSent, Properties.Resources.YourMessageHasBeenSentSuccessfully, Properties.Resources.Ok);
                ActivitySpinner.IsRunning = false;
                await Navigation.PopModalAsync();
                // Cleared only after the modal is popped, so taps during the alert and navigation
                // are ignored.
                isTapped = false;
            }
            else
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.SorryUnableToSendYourMessage, Properties.Resources.Ok);
                // Cleared after the error alert so the user can retry the send.
                isTapped = false;
            }
        }

        private void SetButtonEnable()
        {
            // Send is enabled only when both title and body are non-empty; whitespace-only text
            // still counts as non-empty.
            btnSend.IsEnabled = !string.IsNullOrEmpty(txtEditor.Text) && !string.IsNullOrEmpty(txtTitle.Text);
        }

        private void SetCaractersLeft()
        {
            // With MaxCharacters 500 and 120 typed characters, this shows "380" followed by the
            // resource suffix.
            txtCharactersLeft.Text = (viewModel.MaxCharacters - txtEditor.Text.Length).ToString() + Properties.Resources.CharactersLeft;
        }

        private void SfComboBox_OnSelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {

        }

        private void ShowWorkers(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;
            popupLayout.IsOpen = true;
            isTapped = false;
        }

        private void TxtEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetCaractersLeft();
            SetButtonEnable();
        }

        private void txtTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetButtonEnable();
        }

        private void SfChipGroup_OnChipClicked(object sender, EventArgs e)
        {
            // Each chip's BindingContext is a selected worker, so tapping a chip removes that
            // worker from the selection.
            viewModel.SelectedWorkers.Remove(((BindableObject)sender).BindingContext);
        }
    }
}
