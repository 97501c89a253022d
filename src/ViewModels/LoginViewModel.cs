/*
 * Holds the user name and password of a login form and raises PropertyChanged on each change.
 * SubmitCommand runs the delegate returned by OnSubmit(), which is called once in the constructor.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels
{
    public partial class LoginViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        public System.Action DisplayInvalidLoginPrompt;
        private string _password;
        private string _userName;
        /// <summary>
        /// Starts with an empty handler, so the setters can raise the event without a null check
        /// even when nothing is subscribed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = new System.ComponentModel.PropertyChangedEventHandler((a, b) => { });

        public LoginViewModel()
        {
            SubmitCommand = new Command(OnSubmit());
        }
        public string Password
        {
            get => _password; set
            {
                _password = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Password"));
            }
        }

        public ICommand SubmitCommand { protected set; get; }

        public string UserName
        {
            get => _userName; set
            {
                _userName = value;
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("UserName"));
            }
        }
    }
}
