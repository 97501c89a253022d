/*
 * Shows the people in charge of a project on a given date and lets the user call or text them:
 * tapping a number stores it on the view model and opens the popup, whose call and SMS commands
 * then use that stored number.
 */
using Pelberia.Mobile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonInChargePage : ContentPage
    {
        private readonly PersonInChargeViewModel viewModel;
        /// <summary>
        /// Shared by all three handlers; each sets it on entry and clears it before returning, so a
        /// handler entered while another is still running returns at once.
        /// </summary>
        private bool isTapped = false;

        public PersonInChargePage(string projectNumber, System.DateTime projectDate)
        {
            InitializeComponent();

            viewModel = new PersonInChargeViewModel(projectNumber, projectDate);
            BindingContext = viewModel;
            viewModel.PhoneCallCommand = new Command(PhoneCallClicked);
            viewModel.SmsCallCommand = new Command(SmsCallClicked);
            viewModel.OpenPopupCommand = new Command(OpenPopup);
        }

        private void OpenPopup(object obj)
        {
            if (isTapped) return;
            isTapped = true;

            // A null, empty or non-string parameter leaves CurrentPhoneNumber unchanged and the
            // popup closed.
            string sender = obj as string;

            if (!string.IsNullOrEmpty(sender))
            {
                viewModel.CurrentPhoneNumber = sender;
                callPopup.IsOpen = true;
            }

            isTapped = false;
        }

        void PhoneCallClicked()
        {
            if (isTapped) return;
            isTapped = true;
            PhoneCall.PhoneCallClicked(viewModel.CurrentPhoneNumber);
            isTapped = false;
        }

        void SmsCallClicked()
        {
            if (isTapped) return;
            isTapped = true;
            SmsCallHelper.SmsCallClicked(viewModel.CurrentPhoneNumber);
            isTapped = false;
        }
    }
}
