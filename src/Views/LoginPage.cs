/*
 * Code-behind for a login screen that binds to itself and sends the trimmed, lower-cased username
 * and the password to App.DranoLixApiClient.Login on a worker thread. When the returned error
 * message is empty, it marks the user logged in, optionally saves the last user, starts
 * notification and background services, and pushes the next modal page. One isTapped flag is
 * shared by the login method and both navigation commands, so while one is awaiting, calls to the
 * others return at once.
 */
using System;
using System.Windows.Input;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Each handler returns early while this is true and clears it only after its await
        /// finishes.
        /// </summary>
        private bool isTapped;

        public LoginPage()
        {
            // Must run before Init, which uses ActivitySpinner, txtUserName and txtPassword.
            InitializeComponent();
            Init();
            NavigationPage.SetHasNavigationBar(this, false);
            // The commands are assigned before BindingContext is set because these auto-properties
            // raise no change notification, so bindings read them only once.
            CreateAccountCommand = new Command(CreateAccount_OnClicked);
            SendNewPasswordCommand = new Command(SendNewPassword_OnClicked);

            BindingContext = this;
        }

        public ICommand CreateAccountCommand { get; set; }

        public ICommand SendNewPasswordCommand { get; set; }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("Connexion test", "Error you are not connected", "Ok");
            }
        }

        private async void CreateAccount_OnClicked()
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new RegisterPage());

            isTapped = false;
        }

        private async void SendNewPassword_OnClicked()
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new ForgotPasswordPage());

            isTapped = false;
        }

        private async System.Threading.Tasks.Task DoLoginButtonClick()
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            ActivitySpinner.IsRunning = true;
            ActivitySpinner.IsVisible = true;

            // Null text becomes empty, so " Bob " becomes "bob".
            string username = (txtUserName.Text ?? string.Empty).Trim().ToLower();
            string password = txtPassword.Text;
            // Login runs off the UI thread so the spinner keeps animating; only its ErrorMessage
            // comes back.
            string errMsg = await System.Threading.Tasks.Task.Run(() => App.DranoLixApiClient.Login(new User()
            {
                Username = username,
                Password = password
            }
            ).ErrorMessage);

            ActivitySpinner.IsVisible = false;
            ActivitySpinner.IsRunning = false;

            // A null or empty message means success; any other text is appended on a new line to
            // the generic credentials alert.
            if (errMsg == null || errMsg == string.Empty)
            {
                App.IsUserLoggedIn = true;

                if (App.GlobalOptions.RememberLastUser)
                {
                    // The same username goes into both fields; Init restores the entry from
                    // LastEmployeeCode.
                    App.GlobalOptions.LastEmployeeCode = username;
                    App.GlobalOptions.LastUsername = username;
                    App.GlobalOptions.LastPassword = txtPassword.Text;

                    App.SaveGlobalOptions();
                }

                OneSignalHelper.Init();
                //****BackGroundService****
                Matcha.BackgroundService.BackgroundAggregatorService.StartBackgroundService();
                // T4Page is pushed when App.CurrentUser.T4Read has no value; otherwise
                // FramePage(true) is pushed.
                if (!App.CurrentUser.T4Read.HasValue)
                {
                    await Navigation.PushModalAsync(new T4Page());
                }
                else
                {
                    await Navigation.PushModalAsync(new FramePage(true));
                }
            }
            else
            {
                string exMessage = Environment.NewLine + errMsg;
                await DisplayAlert(Properties.Resources.Sorry, Properties.Resources.TheCredentialsSuppliedIncorrect + exMessage, Properties.Resources.Ok);
            }

            // This runs after both success and failure.
            txtPassword.Text = string.Empty;
            isTapped = false;
        }


        private void Init()
        {
            ActivitySpinner.IsVisible = false;
            txtUserName.Completed += (s, e) => txtPassword.Focus();
            // Pressing return in the password entry starts the login.
            txtPassword.Completed += OnLoginButtonClicked;
            if (App.GlobalOptions.RememberLastUser)
            {
                txtUserName.Text = App.GlobalOptions.LastEmployeeCode;
            }
        }

        private async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            await DoLoginButtonClick();
        }
    }
}
