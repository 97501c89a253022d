/*
 * Backs a change-password form. Each password setter re-evaluates EnabledButton. ChangePassword
 * checks the two entries in a fixed order and shows only the first rule that fails, then calls the
 * API and saves the new password to the global options only when the call succeeds.
 */
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        private bool enabledButton;
        private string message;
        private string password1 = string.Empty;
        private string password2 = string.Empty;

        public bool EnabledButton
        {
            get => enabledButton;
            set
            {
                enabledButton = value;
                NotifyPropertyChanged(nameof(EnabledButton));
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                NotifyPropertyChanged(nameof(Message));
            }
        }

        public string Password1
        {
            get => password1;
            set
            {
                password1 = value;
                NotifyPropertyChanged(nameof(Password1));
                SetEnabledButton();
            }
        }

        public string Password2
        {
            get => password2;
            set
            {
                password2 = value;
                NotifyPropertyChanged(nameof(Password2));
                SetEnabledButton();
            }
        }

        /// <summary>
        /// The button is enabled once both fields have at least 8 characters; whether the two
        /// fields match is checked only in ChangePassword.
        /// </summary>
        private void SetEnabledButton()
        {
            EnabledButton = Password1.Length >= 8 && Password2.Length >= 8;
        }

        /// <summary>
        /// Returns false with Message set when a rule fails, and false with an empty Message when
        /// the API reports failure. For example, "abcdefgh" entered twice passes the match and
        /// length checks and stops at the digit check.
        /// </summary>
        public bool ChangePassword()
        {
            Message = string.Empty;
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();

            if (Password1 != Password2)
            {
                Message = Mobile.Properties.Resources.PasswordNotIdentical;
                return false;
            }

            if (!PasswordCheck.HasMinimumLength(Password1, 8))
            {
                Message = Mobile.Properties.Resources.PasswordAtLeast8Characters;
                return false;
            }

            if (!PasswordCheck.HasDigit(Password1))
            {
                Message = Mobile.Properties.Resources.PasswordAtLeast1Number;
                return false;
            }

            if (!PasswordCheck.HasUpperCaseLetter(Password1))
            {
                Message = Mobile.Properties.Resources.PasswordAtLeast1Uppercase;
                return false;
            }

            if (!PasswordCheck.HasLowerCaseLetter(Password1))
            {
                Message = Mobile.Properties.Resources.PasswordAtLeast1Lowercase;
                return false;
            }

            if (App.DranoLixApiClient.ChangePassword(Password1).Data)
            {
                // The password is stored locally only after the API confirms the change.
                App.GlobalOptions.LastPassword = Password1;
                App.SaveGlobalOptions();
                return true;
            }

            return false;
        }
    }
}
