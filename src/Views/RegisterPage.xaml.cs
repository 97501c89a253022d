/*
 * Registration page that checks the employee code, last name, birthday and password, links the
 * account through the API client, then logs in with the saved credentials and opens the next page
 * as a modal. Password rules are checked in a fixed order, and the first rule that fails gives the
 * message shown. A shared isTapped flag makes every handler ignore taps while another handler is
 * running, and every return path of the register handler clears it again.
 */
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// Set while a handler is working, so a second tap during an awaited modal push or an API
        /// call returns at once without doing anything.
        /// </summary>
        private bool isTapped;

        public RegisterPage()
        {
            InitializeComponent();

            BindingContext = new RegisterViewModel();

            Init();
        }

        async void Button_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            await Navigation.PushModalAsync(new LoginPage());

            isTapped = false;
        }

        private void Init()
        {
            ActivitySpinner.IsVisible = false;
        }

        private async void OnRegisterClick(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            lblMessage.IsVisible = false;

            // Any empty text field, or a picker date equal to DateTime.MinValue, counts as missing
            // input and shows the single all-fields-required message.
            if (   string.IsNullOrEmpty(txtEmployeeCode.Text)
                || string.IsNullOrEmpty(txtEmployeeLastName.Text)
                || string.IsNullOrEmpty(txtEmployeePassword.Text)
                || BirthDayPicker.Date == DateTime.MinValue)
            {
                lblMessage.Text = Properties.Resources.AllFieldRequired;
                lblMessage.IsVisible = true;

                // Cleared before each early return; if it stayed set, every later tap on any
                // handler would be ignored.
                isTapped = false;

                return;
            }

            string message;
            if (!ValidatePasswordPolicies(txtEmployeePassword.Text, out message))
            {
                lblMessage.Text = message;
                lblMessage.IsVisible = true;

                isTapped = false;

                return;
            }

            UserLinkDto userLink = new UserLinkDto()
            {
                BirthDay = BirthDayPicker.Date,
                LastName = txtEmployeeLastName.Text,
                EmpCode = txtEmployeeCode.Text,
                Password = txtEmployeePassword.Text
            };

            // The call is synchronous and gives back an object whose Result is compared to
            // Result.Success and whose ErrorMessage is shown below.
            var result = App.DranoLixApiClient.LinkAccount(userLink);

            if (result.Result == Result.Success)
            {
                // The employee code is saved both as the last username and as the last employee
                // code, and the options are saved before the login below reads them back.
                App.IsUserLoggedIn = true;
                App.GlobalOptions.LastUsername = txtEmployeeCode.Text;
                App.GlobalOptions.LastPassword = txtEmployeePassword.Text;
                App.GlobalOptions.LastEmployeeCode = txtEmployeeCode.Text;

                App.SaveGlobalOptions();
                OneSignalHelper.Init();

                var logResult = App.DranoLixApiClient.Login(
                    new User()
                    {
                        Username = App.GlobalOptions.LastUsername,
                        Password = App.GlobalOptions.LastPassword
                    });

                // A failed login opens LoginPage, a user whose T4Read has no value opens T4Page,
                // and any other user opens FramePage(true).
                if (logResult.Result != Result.Success)
                {
                    await Navigation.PushModalAsync(new LoginPage());
                }
                else if (!App.CurrentUser.T4Read.HasValue)
                {
                    await Navigation.PushModalAsync(new T4Page());
                }
                else
                {
                    await Navigation.PushModalAsync(new FramePage(true));
                }
            }

            // Reached after success too, so ErrorMessage is shown once the awaited modal push
            // returns.
            lblMessage.Text = result.ErrorMessage;
            lblMessage.IsVisible = true;

            isTapped = false;
        }

        /// <summary>
        /// For example, "abcdefgh" passes the 8-character minimum but has no digit, so the message
        /// is PasswordAtLeast1Number and the uppercase and lowercase checks never run.
        /// </summary>
        private bool ValidatePasswordPolicies (string password, out string message)
        {
            message = string.Empty;

            if (!PasswordCheck.HasMinimumLength(password, 8))
            {
                message = Properties.Resources.PasswordAtLeast8Characters;
                return false;
            }

            if (!PasswordCheck.HasDigit(password))
            {
                message = Properties.Resources.PasswordAtLeast1Number;
                return false;
            }

            if (!PasswordCheck.HasUpperCaseLetter(password))
            {
                message = Properties.Resources.PasswordAtLeast1Uppercase;
                return false;
            }

            if (!PasswordCheck.HasLowerCaseLetter(password))
            {
                message = Properties.Resources.PasswordAtLeast1Lowercase;
                return false;
            }

            return true;
        }

        private void PasswordPoliciesHelp_Tapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            else
                isTapped = true;

            string message = Properties.Resources.PasswordPolicies;

            var popupLayout = new Views.Shared.HelpPopupView(message, 200);
            popupLayout.Show(false);

            isTapped = false;
        }
    }
}
