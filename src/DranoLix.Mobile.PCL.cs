/*
 * Holds a password string for a registration screen, starting empty, and raises a property-changed
 * notification on every assignment so bound views refresh.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class RegisterViewModel : BaseViewModel
    {
        private string password = string.Empty;

        public RegisterViewModel()
        {
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                NotifyPropertyChanged(nameof(Password));
            }
        }
    }
}
