using System;
using Pelberia.Mobile.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        /// <summary>
        /// Variable to determine weather the page is navigating or not.
        /// </summary>
        private bool isTapped;

        /// <summary>
        /// The view model
        /// </summary>
        private readonly ChangePasswordViewModel viewModel = new ChangePasswordViewModel();

        /// <summary>
        /// Constructor of ChangePasswordPage
        /// </summary>
        public ChangePasswordPage()
        {
            InitializeComponent();

            BindingContext = viewModel;

        }

        /// <summary>
        /// The click handler of the Change Password button.
        /// </summary>
        /// <param name="sender">The Object</param>
        /// <param name="e">The arguments</param>
        private async void BtnChangePassword_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            if (viewModel.ChangePassword())
            {
                await Navigation.PopModalAsync();
            }

            isTapped = false;
        }

        /// <summary>
        /// Show the help popup window of password policies.
        /// </summary>
        /// <param name="sender">The object.</param>
        /// <param name="e">The arguments.</param>
        private void PasswordPoliciesHelp_Tapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            new HelpPopupView(Pelberia.Mobile.Properties.Resources.PasswordPolicies, 200).Show(false);
            isTapped = false;
        }
    }
}
