/*
 * Hosts several tab views in one grid and switches between them when a tab is tapped: it shows the
 * chosen view, hides the previous one and forwards disappearing and appearing calls to them. The
 * constructor sets up the layout and user-specific state, then either opens the change-password
 * page or marks the app as loaded. OnAppearing refreshes the notification badge and the iOS
 * new-version flag, may show an update popup on iOS, and then notifies the current view.
 * currentContent, lastContent and App.ViewModel.TabMenuSelected together record which view is
 * shown, and ChangeMenu updates them in a fixed order.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Views.Event;
using Pelberia.Mobile.Views.Formations;
using Pelberia.Mobile.Views.Menu;
using Pelberia.Mobile.Views.NewsFeed;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Punch;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using OneSignalSDK.Xamarin;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FramePage : ContentPage
    {
        #region Attributs
        /// <summary>
        /// Static, so it is shared by every FramePage instance. While true, OnAppearing does
        /// nothing beyond the base call.
        /// </summary>
        private static bool isDownloadingNewApp;
        /// <summary>
        /// When false, the next OnAppearing skips the update check and AppearingContent once, then
        /// sets it back to true.
        /// </summary>
        private bool checkUpdate;
        private ContentView currentContent;
        /// <summary>
        /// Blocks a second tap from being handled while the current one is being processed.
        /// </summary>
        private bool isTapped = false;
        private ContentView lastContent;
        private CurrentVersionPopUp popUpCurrentVersion;
        /// <summary>
        /// Index of the requested tab, taken from the tap parameter and compared with
        /// App.ViewModel.TabMenuSelected.
        /// </summary>
        private int selectedMenu = 0;
        #endregion Attributs

        #region Constructors

        public FramePage(bool checkUpdate = true)
        {
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the grid gets two rows: a 40-unit tab menu in row 0 and the data area
                // filling row 1.
                gridFrame.RowDefinitions = new RowDefinitionCollection
                {
                   new RowDefinition { Height = new GridLength(40) },
                   new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                };
                tabMenuLayout.SetValue(Grid.RowProperty, 0);
                dataLayout.SetValue(Grid.RowProperty, 1);
            }

            // The punch tab is shown only to users whose time clock type is MobilePunch.
            punchTabMenu.IsVisible = App.CurrentUser.TimeClockType == TimeClockTypeEnum.MobilePunch;
            ForceLayout();

            // Index 0 is paired with newsFeedListView as the starting view. The two must agree for
            // ChangeMenu's same-tab check to work.
            App.ViewModel.TabMenuSelected = 0;
            currentContent = newsFeedListView;
            this.checkUpdate = checkUpdate;
            // Links push notifications to the signed-in user's username.
            OneSignal.Default.SetExternalUserId(App.CurrentUser.Username);
            BindingContext = App.ViewModel;
            // When a password change is required, a modal page is pushed instead, and AppIsLoaded
            // is not set here.
            if (App.CurrentUser.IsForgotPassword)
            {
                NavigateToChangePasswordPage();
            }
            else
            {
                App.ViewModel.AppIsLoaded = true;
            }
        }
        #endregion

        #region Methods

        #region Public
        public static void StartDownloadingTimer()
        {
            isDownloadingNewApp = true;
            Task.Run(async () =>
            {
                // 300000 ms is five minutes, after which OnAppearing resumes its normal work.
                await Task.Delay(300000);
                isDownloadingNewApp = false;
            });
        }

        /// <summary>
        /// Only the six listed view types are notified. If currentContent is any other type,
        /// nothing is called.
        /// </summary>
        public void AppearingContent()
        {
            if (currentContent is MenuView menuView)
            {
                menuView.OnAppearing();
            }
            else if (currentContent is EventList2View eventListView)
            {
                eventListView.OnAppearing();
            }
            else if (currentContent is ProfileView profileView)
            {
                profileView.OnAppearing();
            }
            else if (currentContent is TrainingView trainingView)
            {
                trainingView.OnAppearing();
            }
            else if (currentContent is NewsFeedListView newsFeedListView)
            {
                newsFeedListView.OnAppearing();
            }
            else if (currentContent is PunchView punchView)
            {
                punchView.OnAppearing();
            }
        }

        /// <summary>
        /// Works on lastContent, so it only acts after ChangeMenu has stored the previous view.
        /// Before the first switch, lastContent is null and no branch matches.
        /// </summary>
        public void DisappearingContent()
        {
            if (lastContent is MenuView menuView)
            {
                menuView.OnDisappearing();

            }
            else if (lastContent is EventList2View eventListView)
            {
                eventListView.OnDisappearing();
            }
            else if (lastContent is ProfileView profileView)
            {
                profileView.OnDisappearing();
            }
            else if (lastContent is TrainingView trainingView)
            {
                trainingView.OnDisappearing();
            }
            else if (lastContent is NewsFeedListView newsFeedListView)
            {
                newsFeedListView.OnDisappearing();
            }
            else if (lastContent is PunchView punchView)
            {
                punchView.OnDisappearing();
            }
        }

        /// <summary>
        /// Reaches the training view through ChangeMenu, so currentContent is the training view
        /// when the cast runs.
        /// </summary>
        public void NavigateToTrainingMenu(int trainingId)
        {
            selectedMenu = (int)TabMenuSelectedEnum.Trainings;
            ChangeMenu();
            ((TrainingView)currentContent).SetTraining(trainingId);
        }

        public void SetBusy(bool isBusy)
        {
            aiLayout.IsVisible = isBusy;
        }


        #endregion

        #region Override
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // if Download in progress
            if (isDownloadingNewApp)
            {
                return;
            }

            SetBadgeForMenu();

            // A page created with checkUpdate false skips the version popup and view notification
            // on its first appearance only.
            if (checkUpdate == false)
            {
                checkUpdate = true;
                return;
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                VersionModel model = VersionHelper.GetLatestVersionAvailable();
                if (VersionHelper.HasNewVersionAvailable(model))
                {
                    // Any previous popup is closed before it is replaced, so only one stays open.
                    if (popUpCurrentVersion != null)
                    {
                        popUpCurrentVersion.IsOpen = false;
                    }
                    popUpCurrentVersion = new CurrentVersionPopUp(model);
                    popUpCurrentVersion.Show(true);
                }
            }
            AppearingContent();
        }
        #endregion

        #region Private
        /// <summary>
        /// Switches tabs. Order matters: the new view is made visible first, then the old view gets
        /// OnDisappearing and is hidden, then the new view gets OnAppearing. The view model index
        /// is updated last.
        /// </summary>
        private void ChangeMenu()
        {
            // Event on current tab -> nothing happen
            if (App.ViewModel.TabMenuSelected == selectedMenu)
            {
                isTapped = false;
                return;
            }
            lastContent = currentContent;
            switch (selectedMenu)
            {
                case (int)TabMenuSelectedEnum.NewsFeed:
                    currentContent = newsFeedListView;
                    break;
                case (int)TabMenuSelectedEnum.Profil:
                    currentContent = profileView;
                    break;
                case (int)TabMenuSelectedEnum.Trainings:
                    currentContent = trainingView;
                    ((TrainingView)currentContent).CheckMandatoryContents();
                    break;
                case (int)TabMenuSelectedEnum.Events:
                    currentContent = eventListView;
                    break;
                case (int)TabMenuSelectedEnum.Menu:
                    currentContent = menuView;
                    break;
                case (int)TabMenuSelectedEnum.PunchIn:
                    currentContent = punchView;
                    break;
                default:
                    break;
            }
            currentContent.IsVisible = true;
            DisappearingContent();
            lastContent.IsVisible = false;
            AppearingContent();
            App.ViewModel.TabMenuSelected = selectedMenu;
            isTapped = false;
        }

        private void Menu_OnTapped(object sender, System.EventArgs e)
        {
            // Taps without a string parameter are ignored.
            if (!(e is TappedEventArgs eventArgs) || !(eventArgs.Parameter is string s))
            {
                return;
            }

            if (isTapped)
            {
                return;
            }
            isTapped = true;
            // A parameter that is not numeric makes int.Parse throw.
            selectedMenu = int.Parse(s);
            // ChangeMenu is queued on the main thread. The guard is cleared right after queuing,
            // so it covers only this synchronous part, and ChangeMenu clears it again.
            Device.BeginInvokeOnMainThread(ChangeMenu);
            isTapped = false;
        }

        private async void NavigateToChangePasswordPage()
        {
            await Navigation.PushModalAsync(new ChangePasswordPage());
        }

        private void SetBadgeForMenu()
        {
            // The badge count changes only on Success. On failure the previous count stays.
            ResultData<int> resultNotification = App.DranoLixApiClient.GetNotificationNotViewCount();
            if (resultNotification.Result == Result.Success)
            {
                App.ViewModel.NbNotificationCenter = resultNotification.Data;
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                // This call runs on every appearance on iOS and can return a null model, which is
                // checked next.
                VersionModel latestRecentMobileVersion = App.DranoLixApiClient.GetLatestRecentMobileVersion().Data;
                if (latestRecentMobileVersion != null && VersionUtils.IsValid(latestRecentMobileVersion.Version))
                {
                    Version version = new Version(latestRecentMobileVersion.Version);
                    // The installed version must have at least three numeric dot-separated parts,
                    // for example "2.4.1" gives 2, 4 and 1. Fewer parts throw an index error.
                    string[] appVersion = DependencyService.Get<IAppVersionProvider>().AppVersion.Split('.');
                    if (VersionUtils.IsVersionGreater(version, Convert.ToInt32(appVersion[0]), Convert.ToInt32(appVersion[1]), Convert.ToInt32(appVersion[2])))
                    {
                        // NewVersion is set only when the server version is valid. Otherwise it
                        // keeps its last value.
                        App.ViewModel.NewVersion = true;
                    }
                    else
                    {
                        App.ViewModel.NewVersion = false;
                    }
                }
            }
        }
        #endregion
        #endregion Methods
    }
}
