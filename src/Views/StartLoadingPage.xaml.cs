/*
 * Gathers badge and alert counts for a loading page from App.DranoLixApiClient and writes them
 * into App.ViewModel. GlobalOptions is built on first read and then cached in a static field: it
 * is deserialized from Application.Current.Properties when the key exists, or created fresh
 * otherwise. InitBadge runs the menu badge, then the profile badge, which calls the message,
 * dispatch, card-alert, Saturday-availability and approval counters one after another. Each
 * counter updates its view-model value only when its API result reports Success.
 */
using Syncfusion.SfBusyIndicator.XForms;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.Models;
using Plugin.SimpleLogger;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartLoadingPage : ContentPage
    {
        /// <summary>
        /// Key under which the serialized GlobalOptions is looked up in
        /// Application.Current.Properties.
        /// </summary>
        private const string KEY_GLOBAL_OPTIONS = "GlobalOptions";

        /// <summary>
        /// Shared by every instance of the page. Once it is set, the getter never reads Properties
        /// again, so later changes stored under the key are not seen.
        /// </summary>
        private static GlobalOptions options;

        public StartLoadingPage()
        {
            InitializeComponent();
        }
        
        public static GlobalOptions GlobalOptions
        {
            get
            {
                if (options != null)
                    return options;

                if (Application.Current.Properties.ContainsKey(KEY_GLOBAL_OPTIONS))
                {
                    options = SerializationUtils.LoadObjectFromString<GlobalOptions>(Application.Current.Properties[KEY_GLOBAL_OPTIONS].ToString(), true);
                }
                else
                {
                    options = new GlobalOptions();
                }

                return options;
            }
        }

        #region Utility Functions

        public void SetAvailabilitySaturday()
        {
            var hasAnswered = App.DranoLixApiClient.GetIfHasAnsweredAfterNotificationAvailabilitySaturday(App.CurrentUser.Username);
            // A successful call that returns true gives 0. A failed call or a false answer gives
            // 1.
            App.ViewModel.NbAvailabilitySaturday = (hasAnswered.Result == Result.Success && hasAnswered.Data) ? 0 : 1;
        }

        public void SetCardAlertCount()
        {
            // Only site-category users get a card count. For anyone else, CardAlertCount keeps its
            // previous value.
            if (App.CurrentUser.JobCategoryIsSite)
            {
                var cardsWithAlert = App.DranoLixApiClient.GetAllCardsWithAlert();
                if (cardsWithAlert.Result == Result.Success)
                {
                    // Counts only the returned cards whose HasAlert is true.
                    App.ViewModel.CardAlertCount = cardsWithAlert.Data.ToList().FindAll(x => x.HasAlert).Count;
                }
            }
        }

        public void SetHasApprobationAlert()
        {
            var isApprobationTimesheetActive = App.DranoLixApiClient.IsApprobationSolvafenActive();


            // The approval count is fetched only when the feature is active and the user may
            // approve hours. Otherwise HasApprobationAlert is left unchanged.
            if (isApprobationTimesheetActive.Data && App.CurrentUser.CanApproveHoursWorked)
            {
                ResultData<int> res = App.DranoLixApiClient.GetHoursWorkedApprobationAlertCount();
                // True only for a successful result with a count above zero, so a count of 0 gives
                // false.
                App.ViewModel.HasApprobationAlert = (res.Result == Result.Success && res.Data > 0);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadDataAsync();
        }

        private void InitBadge()
        {
            SetBadgeForMenu();
            SetBadgeForProfile();
        }

        private void LoadDataAsync()
        {
        }

        private void SetBadgeForMenu()
        {
            var resultData = App.DranoLixApiClient.GetNotificationNotViewCount();
            if (resultData.Result == Result.Success)
            {
                App.ViewModel.NbNotificationCenter = resultData.Data;
            }

            // Recupere les infos de la derniÃ¨re version sur l'app store
            if (Device.RuntimePlatform == "iOS")
            {
                // The store-version check runs only on iOS. On other platforms NewVersion is never
                // touched here.
                var appInfos = App.DranoLixApiClient.GetLatestRecentMobileVersion();
                VersionModel mobileVersion = appInfos.Data;

                // Update
                if (mobileVersion != null && VersionUtils.IsValid(mobileVersion.Version))
                {
                    // Je recupÃ¨re la version de l'app
                    var newVersion = new System.Version(mobileVersion.Version);

                    // The installed version must have at least three numeric dot-separated parts.
                    // For example, "2.4.1" gives 2, 4 and 1. Fewer parts make the indexing below
                    // throw, and non-numeric parts make Convert.ToInt32 throw.
                    string[] splittedNumVersion = DependencyService.Get<IAppVersionProvider>().AppVersion.Split('.');

                    // Si la version recupere depuis l'app store est plus recente que dans l'appli actuelle de l'utilisateur
                    if (VersionUtils.IsVersionGreater(
                        newVersion, System.Convert.ToInt32(splittedNumVersion[0]),
                        System.Convert.ToInt32(splittedNumVersion[1]),
                        System.Convert.ToInt32(splittedNumVersion[2])))
                    {
                        // For example, a store version of 2.5.0 against an installed 2.4.1 sets
                        // this to true. If the store version is missing or invalid, NewVersion
                        // keeps its previous value.
                        App.ViewModel.NewVersion = true;
                    }
                    else
                    {
                        App.ViewModel.NewVersion = false;
                    }
                }
            }
        }

        private void SetBadgeForProfile()
        {
            SetMessages();
            SetDispatchNotView();
            SetCardAlertCount();
            SetAvailabilitySaturday();
            SetHasApprobationAlert();

        }

        private void SetDispatchNotView()
        {

            var dispatchCount = App.DranoLixApiClient.GetDispatchNotViewCount();
            if (dispatchCount.Result == Result.Success)
            {
                App.ViewModel.NbDispatchNotRead = dispatchCount.Data;
            }
        }

        private void SetMessages()
        {
            // The null-conditional operator passes a null username when there is no current user.
            var messageData = App.DranoLixApiClient.GetAllMessages(App.CurrentUser?.Username);
            if (messageData.Result == Result.Success)
            {
                // A message counts as unread when its ReadOn is null.
                App.ViewModel.NbMessage = messageData.Data.Count(x => x.ReadOn == null);
            }
        }
        #endregion
    }
}
