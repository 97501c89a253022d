/*
 * Code-behind for a page where the user writes a message, sends it with their username through the
 * API client, and can also open contact or FAQ pages or a popup editor. The isTapped flag is
 * shared by every tap and click handler. Each handler sets it before awaiting and clears it
 * afterwards, so taps that arrive in the meantime are ignored. Character counters are computed
 * from the view model's MaxCharacters and refreshed on each text change. The popup counter is
 * written to the view model for binding.
 */
using System;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Profile;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace  Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionCommentPage
    {
        /// <summary>
        /// Created once in the constructor and used as BindingContext; supplies MaxCharacters and
        /// the popup's bound state.
        /// </summary>
        private readonly QuestionCommentViewModel viewModel;
        private bool isTapped;
        private string currentMessageText = "";
        public QuestionCommentPage()
        {
            InitializeComponent();
            viewModel = new QuestionCommentViewModel();
            viewModel.BtnSendLogErrorEnable = true;
            BindingContext = viewModel;
            // Runs after InitializeComponent and the viewModel assignment, because it reads both
            // txtEditor and viewModel.
            SetCaractersLeft();
            txtEditor.TextChanged += TxtEditor_TextChanged;
        }

        async void ButSendMessage_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;

            isTapped = true;
            SetIsSending(true);
            var message = new QuestionCommentMessageModel()
            {
                Message = txtEditor.Text,
                Username = App.CurrentUser.Username
            };
            var result = App.DranoLixApiClient.SendQuestionCommentMessage(message);

            // Only a Success result whose Data is true counts as sent; every other outcome shows
            // the error alert.
            if (result.Result == Result.Success && result.Data)
            {
                await DisplayAlert(Mobile.Properties.Resources.MessageSent,
                    Mobile.Properties.Resources.YourMessageHasBeenSentSuccessfully, Mobile.Properties.Resources.Ok);
                ActivitySpinner.IsRunning = false;
                // isTapped is cleared only after the modal pop finishes, so taps during the alert
                // or the pop are ignored.
                await Navigation.PopModalAsync();
                isTapped = false;
            }
            else
            {
                await DisplayAlert(Mobile.Properties.Resources.Error, Mobile.Properties.Resources.SorryUnableToSendYourMessage, Mobile.Properties.Resources.Ok);
                // The page stays open on failure; btnSend stays disabled until the next editor
                // text change re-enables it.
                ActivitySpinner.IsRunning = false;
                isTapped = false;
            }
        }

        async void ContactTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped) return;

            isTapped = true;
            await Navigation.PushModalAsync(new Contact.OfficeContactPage());
            isTapped = false;
        }

        async void FaqTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped) return;

            isTapped = true;
            await Navigation.PushModalAsync(new FaqPage());
            isTapped = false;
        }

        void PopUpEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The count comes from the new text, so the counter matches what the popup editor now
            // shows.
            var characterCount = e.NewTextValue.Length;
            SetCharactersLeftPopup(characterCount);
            currentMessageText = e.NewTextValue;
        }

        void SetCaractersLeft()
        {
            // With MaxCharacters 500 and 120 typed characters, the label reads 380 followed by the
            // CharactersLeft resource text.
            var caractersLeft = viewModel.MaxCharacters - txtEditor.Text.Length;
            txtCharactersLeft.Text = caractersLeft + Mobile.Properties.Resources.CharactersLeft;
        }

        void SetCharactersLeftPopup(int length)
        {
            var caractersLeft = viewModel.MaxCharacters - length;
            viewModel.PopupCharactersLeft = caractersLeft + Mobile.Properties.Resources.CharactersLeft;
        }

        void SetIsSending(bool isSending)
        {
            btnSend.IsEnabled = false;
            ActivitySpinner.IsRunning = isSending;
        }

        void SetIsSendingLogError(bool isSending)
        {
            viewModel.BtnSendLogErrorEnable = !isSending;
            viewModel.ActivityIndicatorPopupIsRunning = isSending;
        }

        void ShowPopupTapped(object obj, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            // Passing 0 shows the full MaxCharacters as remaining before the popup opens.
            SetCharactersLeftPopup(0);
            popupLayout.IsOpen = true;
            isTapped = false;
        }

        void TxtEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetCaractersLeft();
            // An empty editor disables sending, and any non-empty text enables it.
            btnSend.IsEnabled = txtEditor.Text.Length > 0;
        }
    }
}
