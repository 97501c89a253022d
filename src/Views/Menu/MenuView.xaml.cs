/*
 * Builds the app's menu panel: it binds a MenuViewModel whose commands open modal pages or
 * external links, and shows the app version, test-UI and statistics entries according to the
 * current user's flags. A hosting page must call OnAppearing and OnDisappearing. OnAppearing
 * checks for a newer release and refreshes the unread notification count through
 * App.DranoLixApiClient. When a newer release exists, it starts a timer that blinks an icon until
 * OnDisappearing stops it. Every tap handler shares one isTapped flag, so only one navigation runs
 * at a time.
 */
using System;
using System.Timers;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentView
    {
        /// <summary>
        /// Serves as the binding context. Its commands are assigned in the constructor because the
        /// handlers need this view's Navigation.
        /// </summary>
        private readonly MenuViewModel viewModel = new MenuViewModel();
        /// <summary>
        /// Normalized three-part form of the installed version. CheckNewVersion splits it on '.'
        /// and reads indices 0 to 2, so it must keep at least three parts.
        /// </summary>
        private readonly string appVersion;
        /// <summary>
        /// Guard shared by every tap handler. While one awaited navigation or browser call is in
        /// progress, any further tap on any menu item is ignored.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// Stays null until a newer version is found, which is why OnDisappearing uses a
        /// null-conditional stop.
        /// </summary>
        private Timer timer;

        public MenuView()
        {
            InitializeComponent();

            viewModel.QuestionCommentCommand = new Command(ShowQuestionCommentTapped);
            viewModel.DocumentsCommand = new Command(ShowDocumentsTapped);
            viewModel.FaqCommand = new Command(ShowFaqTapped);
            viewModel.SettingsCommand = new Command(ShowSettingsTapped);
            viewModel.OfficeContactCommand = new Command(ShowOfficeContactTapped);
            viewModel.StatisticsCommand = new Command(ShowStatisticsTapped);
            viewModel.StoreCommand = new Command(ShowStoreTapped);
            viewModel.CurfewLetterCommand = new Command(ShowCurfewLetterTapped);
            viewModel.JobsCommand = new Command(ShowJobsTapped);
            viewModel.DownloadAppCommand = new Command(DownloadApp);
            viewModel.NotificationCenterCommand = new Command(NotificationCenterTapped);
            viewModel.TestUICommand = new Command(TestUITapped);

            // The commands are assigned above, before this line, so the bindings find them when
            // first evaluated without depending on change notification.
            BindingContext = viewModel;

            var appVersionProvider = DependencyService.Get<IAppVersionProvider>();

            // Displays the raw provider version, with " (BETA)" appended when the API reports a
            // beta build.
            lblVersion.Text = "version: " + appVersionProvider.AppVersion
                + (App.DranoLixApiClient.IsBetaVersion().Data ? " (BETA)" : string.Empty);

            // Per-user flags decide whether the test UI and statistics entries are visible.
            testStackLayout.IsVisible = App.CurrentUser.MobileTestUi;
            appVersion = VersionUtils.ToThreePartVersion(Version.Parse(appVersionProvider.AppVersion));
            statisticsFrame.IsVisible = App.CurrentUser.AccessStatsMobile;
        }

        /// <summary>
        /// ContentView has no appearing hooks of its own, and nothing in this class calls these two
        /// methods. The hosting page must invoke them.
        /// </summary>
        public void OnAppearing()
        {
            CheckNewVersion();
            GetNbNotificationCenter();
        }

        public void OnDisappearing()
        {
            timer?.Stop();
        }

        private void CheckNewVersion()
        {
            // Resets the global flag first, so a true value from an earlier check does not carry
            // over. On Android the flag stays false and the method returns early.
            App.ViewModel.NewVersion = false;
            if (Device.RuntimePlatform == "Android")
            {
                return;
            }

            var version = App.DranoLixApiClient.GetLatestRecentMobileVersion().Data;
            // Requires a non-null result, a valid version string and a textual difference before
            // comparing numerically. Only a greater latest version sets the flags. A string that
            // differs but is older shows no banner.
            if (version != null && VersionUtils.IsValid(version.Version) && !appVersion.Equals(version.Version))
            {
                var latestVersion = new Version(version.Version);
                var currentParts = appVersion.Split('.');
                if (VersionUtils.IsVersionGreater(latestVersion, Convert.ToInt32(currentParts[0]), Convert.ToInt32(currentParts[1]), Convert.ToInt32(currentParts[2])))
                {
                    App.ViewModel.NewVersion = true;
                    viewModel.NewVersionAvailable = true;
                    // The beta status chooses both the label suffix and, later in DownloadApp,
                    // which iOS manifest is opened.
                    viewModel.NewVersionIsBeta = version.Status == VersionStatusEnum.Beta;
                    lblNewVersion.Text = Properties.Resources.NewVersionAvailable + (viewModel.NewVersionIsBeta ? " ** BETA **" : string.Empty);
                    StartBlinkingNewVersionIcon();
                }
            }
        }

        /// <summary>
        /// On iOS the user must confirm first; on Android downloadAnswer stays true and the store
        /// opens directly. On iOS the app is closed after launching the install link. The
        /// null-conditional call does nothing if no ICloseApplication implementation is registered.
        /// </summary>
        private async void DownloadApp(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            var downloadAnswer = true;

            if (Device.RuntimePlatform == "iOS")
            {
                downloadAnswer = await Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning, Properties.Resources.UpdateDoYouWantToContinue, Properties.Resources.Yes, Properties.Resources.No);
            }

            if (downloadAnswer)
            {
                await Browser.OpenAsync(new Uri(Device.RuntimePlatform == "iOS"
                    ? (viewModel.NewVersionIsBeta ? "itms-services://?action=download-manifest&url=https://appdist.example/ipa/app-beta.plist" : "itms-services://?action=download-manifest&url=https://appdist.example/ipa/app.plist")
                    : "market://details?id=APP_PACKAGE_ID"), BrowserLaunchMode.External);

                if (Device.RuntimePlatform == "iOS")
                {
                    DependencyService.Get<ICloseApplication>()?.CloseApplication();
                }
            }

            isTapped = false;
        }

        private void GetNbNotificationCenter()
        {
            // Reads the count synchronously through .Data and stores it both globally and in this
            // view's model, so both show the same value.
            App.ViewModel.NbNotificationCenter = App.DranoLixApiClient.GetNotificationNotViewCount().Data;
            viewModel.NbNotificationCenter = App.ViewModel.NbNotificationCenter;
        }

        /// <summary>
        /// Like the other tap handlers: return if a tap is in progress, set the flag, await the
        /// navigation, then clear the flag.
        /// </summary>
        private async void NotificationCenterTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new NotificationCenter.NotificationCenterPage());

            isTapped = false;
        }

        private async void ShowCurfewLetterTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new CurfewLetterPage());

            isTapped = false;
        }

        private async void ShowDocumentsTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new DocumentsPage());

            isTapped = false;
        }

        private async void ShowFaqTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new Profile.FaqPage());

            isTapped = false;
        }

        private async void ShowJobsTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Uses Browser.OpenAsync's default launch mode, unlike DownloadApp, which forces an
            // external browser.
            await Browser.OpenAsync(new Uri("https://www.company.example/postes/"));

            isTapped = false;
        }

        private async void ShowOfficeContactTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new Contact.OfficeContactPage());

            isTapped = false;
        }

        private async void ShowQuestionCommentTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new QuestionCommentPage());

            isTapped = false;
        }

        private async void ShowSettingsTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new Profile.ParametersPage());

            isTapped = false;
        }

        private async void ShowStatisticsTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new Statistics.StatisticsPage());

            isTapped = false;
        }

        private async void ShowStoreTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Browser.OpenAsync(new Uri("https://store.example/"));

            isTapped = false;
        }

        /// <summary>
        /// Fires every 500 ms. Elapsed runs off the UI thread, so the label change is dispatched to
        /// the main thread.
        /// </summary>
        private void StartBlinkingNewVersionIcon()
        {
            timer = new Timer
            {
                Interval = 500
            };

            timer.Start();
            timer.Elapsed += (_, __) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Alternates between two glyphs. Any text other than the first glyph is
                    // replaced by it, so the first tick sets a known state whatever the label held
                    // before.
                    if (lblNewVersionIcon.Text == "\U0000F6E7")
                    {
                        lblNewVersionIcon.Text = "\U0000F336";
                    }
                    else
                    {
                        lblNewVersionIcon.Text = "\U0000F6E7";
                    }
                });
            };
        }

        /// <summary>
        /// Only reachable through testStackLayout, which the constructor shows only when the user's
        /// MobileTestUi flag is set.
        /// </summary>
        private async void TestUITapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new UITestPage());

            isTapped = false;
        }
    }
}
