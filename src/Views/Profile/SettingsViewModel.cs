/*
 * Backs the settings screen. The constructor reads the preview option from global options and the
 * birthday consent flag from the API. Logout asks for confirmation before returning to the login
 * page. Only LogoutCommand is wired here; the other commands are settable properties.
 */
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile
{
    public class SettingsViewModel : BaseViewModel
    {
        private bool isDataWithPreview;
        private bool isNewsFeedBirthdayConsent;

        public SettingsViewModel()
        {
            IsDataWithPreview = App.GlobalOptions.DataWithPreview;
            IsNewsFeedBirthdayConsent = App.DranoLixApiClient.GetNewsFeedBirthdayConsent().Data;
            LogoutCommand = new Command(LogoutTapped);
        }

        public Command ConsentCommand { get; set; }

        /// <summary>
        /// True only for a five-character username that parses as an integer. For example, "12345"
        /// shows the consent option, while "1234a" and "123456" do not.
        /// </summary>
        public bool DisplayNewsFeedBirthdayConsent =>
            App.CurrentUser.Username.Length == 5 && int.TryParse(App.CurrentUser.Username, out int _);

        public bool IsDataWithPreview
        {
            get => isDataWithPreview;
            set
            {
                isDataWithPreview = value;
                NotifyPropertyChanged(nameof(IsDataWithPreview));
            }
        }

        public bool IsNewsFeedBirthdayConsent
        {
            get => isNewsFeedBirthdayConsent;
            set
            {
                isNewsFeedBirthdayConsent = value;
                NotifyPropertyChanged(nameof(IsNewsFeedBirthdayConsent));
            }
        }

        public Command LanguageCommand { get; set; }

        public Command LogoutCommand { get; set; }

        public Command RefuseCommand { get; set; }

        /// <summary>
        /// Declared async void because it is a Command callback. On Yes it replaces the whole main
        /// page with a new LoginPage rather than pushing onto the navigation stack; on No nothing
        /// changes.
        /// </summary>
        private async void LogoutTapped(object obj)
        {
            bool isLoggedOut = await Application.Current.MainPage.DisplayAlert(Resources.Logout,
                Resources.DoYouWantCloseYourSession, Resources.Yes, Resources.No);

            if (isLoggedOut)
            {
                Application.Current.MainPage = new LoginPage();
            }
        }
    }
}
