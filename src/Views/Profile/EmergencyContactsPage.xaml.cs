/*
 * Code-behind for a page where the user adds, edits and deletes emergency contacts held in a view
 * model, then sends them. One isTapped flag guards every tap and click handler, so a second tap
 * while one is running is ignored. Swiping a list row records its index in itemIndex; the edit and
 * delete handlers read that index and then reset it to -1. Adding and editing open the same popup,
 * and saving checks the edited contact before passing it to the view model. Sending needs at least
 * one contact, reports the result, and closes the modal on success.
 */
using AppResources = Pelberia.Mobile.Properties.Resources;
using System;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyContactsPage : ContentPage
    {
        /// <summary>
        /// Created once per page and set as the binding context, so the popup and list bind to the
        /// same instance the handlers read.
        /// </summary>
        private readonly EmergencyContactsViewModel viewModel = new EmergencyContactsViewModel();
        /// <summary>
        /// Shared re-entrancy flag: each guarded handler sets it on entry and clears it on each
        /// return path shown.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// Index of the row last swiped open, or -1 when no row is swiped.
        /// </summary>
        private int itemIndex = -1;

        public EmergencyContactsPage()
        {
            InitializeComponent();

            BindingContext = viewModel;
        }

        private void Adding_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // A fresh model gives the popup empty fields, and the button label marks the action as
            // an add rather than a modify.
            viewModel.EditContact = new EmergencyContactModel();
            viewModel.ButtonAddText = AppResources.Add;
            editPopup.IsOpen = true;
            editPopup.IsVisible = true;

            isTapped = false;
        }

        private async void BtnSave_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            var hasError = false;

            // Both name checks run even if the first fails, so both error flags match the current
            // input at once.
            if (string.IsNullOrEmpty(viewModel.EditContact.FirstName))
            {
                viewModel.FirstNameError = true;
                hasError = true;
            }
            else
            {
                viewModel.FirstNameError = false;
            }

            if (string.IsNullOrEmpty(viewModel.EditContact.LastName))
            {
                viewModel.LastNameError = true;
                hasError = true;
            }
            else
            {
                viewModel.LastNameError = false;
            }

            // Any one of the three phones is enough; for example, a contact with only CellPhone
            // filled passes.
            if (string.IsNullOrEmpty(viewModel.EditContact.HomePhone) &&
                string.IsNullOrEmpty(viewModel.EditContact.CellPhone) &&
                string.IsNullOrEmpty(viewModel.EditContact.OtherPhone))
            {
                await DisplayAlert(AppResources.Error, AppResources.AtLeastOnePhoneNumberMustBeFilled, AppResources.Ok);
                hasError = true;
            }

            // On any error the popup stays open so the user can correct the fields.
            if (!hasError)
            {
                viewModel.ModifyContact();
                editPopup.IsOpen = false;
            }

            isTapped = false;
        }

        private async void ButSendModification_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            if (viewModel.ModifiedContacts.Count == 0)
            {
                await DisplayAlert(AppResources.Error, AppResources.YouMustHaveAtLeastOneEmergencyContact, AppResources.Ok);

                // The flag must be cleared before this early return, or every later tap would be
                // ignored.
                isTapped = false;

                return;
            }

            ActivitySpinner.IsRunning = true;

            // Success needs both a Success result and a true Data value; any other combination
            // falls through to the error alert.
            var response = App.DranoLixApiClient.SendEmergencyContactMessage(viewModel.GetCompareMessage());
            if (response.Result == Result.Success && response.Data)
            {
                await DisplayAlert(AppResources.MessageSent, AppResources.YourEmergencyContactsHasBeenSentSuccessfully, AppResources.Ok);

                ActivitySpinner.IsRunning = false;

                // The page closes only on success; on failure it stays open so the user can try
                // again.
                await Navigation.PopModalAsync();

                isTapped = false;

                return;
            }

            await DisplayAlert(AppResources.Error, AppResources.SorryUnableToSendYourEmergencyContacts, AppResources.Ok);

            ActivitySpinner.IsRunning = false;

            isTapped = false;
        }

        private async void Deleting_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            if (await DisplayAlert(AppResources.Warning, AppResources.AreYouSureToDeleteThisContact, AppResources.Yes, AppResources.No))
            {
                // At -1 no row was swiped, so a confirmed delete removes nothing.
                if (itemIndex >= 0)
                {
                    viewModel.DeleteContact(viewModel.ModifiedContacts[itemIndex].Id);
                }
            }

            // The swipe is reset and the index cleared whether or not the user confirmed.
            lstContacts.ResetSwipe(false);

            itemIndex = -1;

            isTapped = false;
        }

        private void Editing_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            if (itemIndex >= 0)
            {
                viewModel.ButtonAddText = AppResources.Modify;
                viewModel.SetEditContact(viewModel.ModifiedContacts[itemIndex].Id);
                editPopup.IsOpen = true;
            }

            lstContacts.ResetSwipe(false);

            itemIndex = -1;

            isTapped = false;
        }

        private void FirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The error flag follows the text as it is typed and clears as soon as the field is
            // non-empty.
            viewModel.FirstNameError = string.IsNullOrEmpty(e.NewTextValue);
        }

        private void LastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.LastNameError = string.IsNullOrEmpty(e.NewTextValue);
        }

        private void LstContacts_OnSwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            itemIndex = e.ItemIndex;
        }

        private void LstContacts_OnSwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            // Clearing the index at swipe start keeps an unfinished swipe from leaving a stale row
            // for edit or delete.
            itemIndex = -1;
        }

        private void EditPopup_OnClosing(object sender, CancelEventArgs e)
        {
            // The add handler sets IsVisible together with IsOpen, so closing hides the popup
            // again.
            editPopup.IsVisible = false;
        }
    }
}
