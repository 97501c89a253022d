/*
 * Binds the page to a view model built from a concrete-pouring id and hands that view model three
 * commands backed by handlers here. Opening the popup stores the tapped phone number on the view
 * model, and the call and SMS handlers later read that stored number, so the popup step must come
 * first.
 */
using Pelberia.Mobile.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringUsersPage : ContentPage
    {
        private readonly ConcretePouringUsersViewModel viewModel;

        /// <summary>
        /// Set for the length of each handler, so a handler entered while another runs returns at
        /// once.
        /// </summary>
        private bool isTapped;

        public ConcretePouringUsersPage(int concretePouringId)
        {
            var vm = new ConcretePouringUsersViewModel(concretePouringId);
            InitializeComponent();
            BindingContext = viewModel = vm;

            vm.PhoneCallCommand = new Command(PhoneCallClicked);
            vm.SmsCallCommand = new Command(SmsCallClicked);
            vm.OpenPopupCommand = new Command(OpenPopup);
        }

        private void OpenPopup(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            var result = obj as string;

            // A null, empty or non-string argument leaves the stored number unchanged and the
            // popup closed.
            if (!string.IsNullOrEmpty(result))
            {
                viewModel.CurrentPhoneNumber = result;
                callPopup.IsOpen = true;
            }

            isTapped = false;
        }

        private void PhoneCallClicked()
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            PhoneCall.PhoneCallClicked(viewModel.CurrentPhoneNumber);

            isTapped = false;
        }

        private void SmsCallClicked()
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            SmsCallHelper.SmsCallClicked(viewModel.CurrentPhoneNumber);

            isTapped = false;
        }
    }
}
