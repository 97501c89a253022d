/*
 * Boots the app and routes opened push notifications. At start it picks the UI language from saved
 * options or the device culture, then chooses the first page from the iOS version check, the saved
 * employee code, the account-link check and an automatic login, and starts push and background
 * services. Settings live in one GlobalOptions object, cached in a static field and stored as a
 * serialized string in Application.Current.Properties; the getter loads it lazily and
 * SaveGlobalOptions writes it back. The API client is built lazily from ApiBaseAddress, so the
 * address must be set before the first API call. An opened notification is routed by the first
 * matching key to a Show method that queries the API and pushes a modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FFImageLoading;
using Matcha.BackgroundService;
using Plugin.Connectivity;
using Plugin.SimpleLogger;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Interfaces;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Resx;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Single Properties key that holds the whole GlobalOptions object as one serialized
        /// string.
        /// </summary>
        private const string KEY_GLOBAL_OPTIONS = "GlobalOptions";

        # region AvailabilityOption

        /// <summary>
        /// Notification data key. OnNotificationOpened checks for its presence only, and the
        /// Saturday availability calendar opens without reading its value.
        /// </summary>
        private const string NOTIF_AVAILABILITY_SATURDAY_KEY = "availabilitysaturday";

        #endregion

        #region PlanningOption

        /// <summary>
        /// Its value is passed as a string to GetDispatch in ShowDispatchDetail.
        /// </summary>
        private const string NOTIF_DISPATCH_NUMBER_KEY = "dispatchnumber";

        # endregion

        #region MailOption

        /// <summary>
        /// Its value must parse as an integer, because ShowMessageDetail passes it to GetMessage as
        /// a message id.
        /// </summary>
        private const string NOTIF_MESSAGE_USER_ID_KEY = "messageuserid";

        #endregion

        #region CommentOption

        /// <summary>
        /// Its value must parse as an integer, or int.Parse in ShowComment throws a
        /// FormatException.
        /// </summary>
        private const string NOTIF_COMMENT_KEY = "commentId";

        # endregion



        # region NewsFeedOption
        // newsfeeds option
        private const string NOTIF_NEWSFEED_ID_KEY = "newsFeedId";
        // event.new option
        private const string NOTIF_NEWSFEED_EVENT_KEY = "eventIdLink";
        // surveys option
        private const string NOTIF_NEWSFEED_SURVEY_KEY = "surveyIdLink";
        // training.new option
        private const string NOTIF_NEWSFEED_TRAINING_KEY = "trainingId";
        // training.new option
        private const string NOTIF_CONTENT_KEY = "contentId";

        // paystubs option
        private const string NOTIF_PAYSTUB_KEY = "paystub";
        #endregion

        /// <summary>
        /// Cache behind the GlobalOptions getter. It is null until the first read; after that the
        /// same instance is returned and edited in place, and changes are only persisted when
        /// SaveGlobalOptions runs.
        /// </summary>
        private static GlobalOptions options;

        /// <summary>
        /// Raised through OnMessageReceive just before a message notification opens its page; the
        /// ?.Invoke call means having no subscriber is fine.
        /// </summary>
        public static event Messaging MessageReceive;
        /// <summary>
        /// Data of the last opened notification. It is overwritten on every open, with null too
        /// when the notification carries none.
        /// </summary>
        public static Dictionary<string, object> AdditionalData { get; set; }

        public static string BaseImageUrl { get; } = "https://cdn.syncfusion.com/essential-ui-kit-for-xamarin.forms/common/uikitimages/";

        public static IAccessToWiFi ConnectToWiFi { get; set; }
        /// <summary>
        /// Current user.
        /// </summary>
        public static UserWithSettings CurrentUser
        {
            // Reading this goes through the lazy DranoLixApiClient property, so it creates the
            // client if needed. It returns whatever user that client holds after Login.
            get => DranoLixApiClient.User;
        }

        private static DranoLixApiClient dranoLixApiClient;
        private static string apiBaseAddress;

        /// <summary>
        /// Adresse de base de l'API: posée par le projet de la plateforme (ou les tests) avant de créer l'App.
        /// </summary>
        public static string ApiBaseAddress
        {
            get => apiBaseAddress;
            set
            {
                apiBaseAddress = value;
                // Dropping the client makes the next DranoLixApiClient read build a new one with
                // the new address. Anything the old client held, such as its User, is not carried
                // over.
                dranoLixApiClient = null;
            }
        }

        /// <summary>
        /// Lazy creation on first use. A null address becomes an empty string instead of being
        /// passed on as null.
        /// </summary>
        public static DranoLixApiClient DranoLixApiClient => dranoLixApiClient ?? (dranoLixApiClient = new DranoLixApiClient(ApiBaseAddress ?? string.Empty));

        public static GlobalOptions GlobalOptions
        {
            get
            {
                if (options != null)
                {
                    return options;
                }
                else
                {
                    // Get saved value if any, and set DefaultValue if it was not set.
                    if (Application.Current.Properties.ContainsKey(KEY_GLOBAL_OPTIONS))
                    {
                        // The stored value is the string written by SaveGlobalOptions.
                        string globalOptions = Application.Current.Properties[KEY_GLOBAL_OPTIONS].ToString();
                        options = SerializationUtils.LoadObjectFromString<GlobalOptions>(globalOptions, true);
                    }
                    else
                    {
                        // On a first run the defaults are used, and nothing is stored until
                        // SaveGlobalOptions is called.
                        options = new GlobalOptions();
                    }

                    return options;
                }
            }
        }

        public static bool IsUserLoggedIn { get; set; }

        public static MainPageViewModel ViewModel { get; set; }

        public App()
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            InitializeComponent();

            // The logger is configured once at startup, at Info level.
            CrossSimpleLogger.Current.Configure("PelberiaLog", 3, 100, Plugin.SimpleLogger.Abstractions.LogLevel.Info);

            // Exposes the localized strings as an app resource so XAML can bind to them.
            Resources["DefaultStringResources"] = new AppResources();

            System.Globalization.CultureInfo cultureInfo;

            // With no saved language, the device UI culture is mapped by its prefix. For example
            // "es-MX" becomes "es-ES", "en-GB" becomes "en-US", and "de-DE" falls to "fr-CA". The
            // choice is saved, so later starts take the else branch.
            if (string.IsNullOrEmpty(GlobalOptions.UserLanguage))
            {
                cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;

                switch (cultureInfo.Name)
                {
                    case string name when name.StartsWith("en"):
                        GlobalOptions.UserLanguage = "en-US";
                        break;
                    case string name when name.StartsWith("es"):
                        GlobalOptions.UserLanguage = "es-ES";
                        break;
                    default:
                        GlobalOptions.UserLanguage = "fr-CA";
                        break;
                }

                SaveGlobalOptions();
                cultureInfo = new System.Globalization.CultureInfo(GlobalOptions.UserLanguage);
            }
            else
            {
                cultureInfo = new System.Globalization.CultureInfo(GlobalOptions.UserLanguage);
            }

            // Sets the culture on the generated resource class, so localized strings resolve in
            // the chosen language and not the device one.
            Pelberia.Mobile.Properties.Resources.Culture = cultureInfo;

            // The view model is created before any page, so pages and the notification handlers
            // can reach it through App.ViewModel.
            ViewModel = new MainPageViewModel();

            BindingContext = ViewModel;

            DependencyService.Register<MockDataStore>();

            // On iOS only, a newer version replaces everything with NewVersionPage and returns
            // early. In that case there is no login, no services start and AppIsLoaded is never
            // set.
            if (Device.RuntimePlatform == "iOS")
            {
                VersionModel latestVersion = VersionHelper.GetLatestVersionAvailableAnonymous();

                if (VersionHelper.HasNewVersionAvailable(latestVersion))
                {
                    MainPage = new NewVersionPage(latestVersion);

                    return;
                }
            }

            string lastEmployeeCode = GlobalOptions.LastEmployeeCode;
            // With no saved employee code the app goes straight to LoginPage and returns early,
            // again leaving AppIsLoaded unset.
            if (string.IsNullOrEmpty(lastEmployeeCode))
            {
                MainPage = new LoginPage();

                return;
            }
            else
            {
                ResultData<bool> linkedAccountResult = DranoLixApiClient.IsAccountLinked(lastEmployeeCode);

                // RegisterPage is chosen only when the device is online and the link check failed:
                // a null result, a non-success result or a false value. When offline, the
                // automatic login is tried even if the check failed.
                if (CrossConnectivity.Current.IsConnected && (linkedAccountResult == null || linkedAccountResult.Result != Result.Success || !linkedAccountResult.Data))
                {
                    MainPage = new RegisterPage();
                }
                else
                {
                    // Automatic login with the saved username and password. Whether it succeeds or
                    // fails, execution continues to the OneSignal and background service start
                    // below, because those calls sit outside this if.
                    if (DranoLixApiClient.Login(new User { Username = GlobalOptions.LastUsername, Password = GlobalOptions.LastPassword }).Result != Result.Success)
                    {
                        MainPage = new LoginPage();
                    }
                    else
                    {
                        // A user whose T4Read is null is sent to T4Page first; any other user
                        // lands on FramePage.
                        if (CurrentUser.T4Read == null)
                        {
                            MainPage = new NavigationPage(new T4Page());
                        }
                        else
                        {
                            MainPage = new NavigationPage(new FramePage(true));
                        }
                    }

                    OneSignalHelper.Init();
                    BackgroundAggregatorService.StartBackgroundService();
                }
            }

            // Only reached on the register and login paths, not on the early returns above.
            ViewModel.AppIsLoaded = true;
        }

        /// <summary>
        /// On platforms other than Android, compares the server's latest version with the installed
        /// app version. Both must be newer and differ from the version last shown in a popup
        /// (PopupCurrentVersion) for this to set ViewModel.NewVersion and return true. For example,
        /// installed "1.4.2" gives 1, 4 and 2 to IsVersionGreater. Any exception, such as an app
        /// version with fewer than three parts, is written to the console and gives false.
        /// </summary>
        public static bool HasNewerVersion()
        {
            try
            {
                if (Device.RuntimePlatform != Device.Android)
                {
                    #region Anonymous

                    VersionModel latestIosVersion = DranoLixApiClient.GetLatestRecentMobileVersion().Data;

                    if (VersionUtils.IsValid(latestIosVersion.Version))
                    {
                        Version currentVersion = new Version(latestIosVersion.Version);

                        string[] appVersion = DependencyService.Get<IAppVersionProvider>().AppVersion.Split('.');

                        if ((GlobalOptions.PopupCurrentVersion == null || !GlobalOptions.PopupCurrentVersion.Equals(latestIosVersion.Version))
                            && VersionUtils.IsVersionGreater(currentVersion, Convert.ToInt32(appVersion[0]), Convert.ToInt32(appVersion[1]), Convert.ToInt32(appVersion[2])))
                        {
                            ViewModel.NewVersion = true;
                            return true;
                        }
                    }

                    #endregion
                }
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return false;

        }

        public static bool HasMandatoryContents()
        {
            // True when the server returns at least one mandatory content item. ShowContent relies
            // on this to send the user to the mandatory page first.
            return DranoLixApiClient.GetMandatoryContents().Data.Any();
        }

        public static void OnMessageReceive()
        {
            MessageReceive?.Invoke();
        }

        /// <summary>
        /// Serializes the cached options, loading them first if needed, into Properties and
        /// persists them. Because it is async void, callers such as the constructor continue
        /// without waiting for the write.
        /// </summary>
        public static async void SaveGlobalOptions()
        {
            string globalOptions = SerializationUtils.SaveObjectToString(GlobalOptions);
            Application.Current.Properties[KEY_GLOBAL_OPTIONS] = globalOptions;
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// The theme is reapplied because the OS theme can change while the app is in the
        /// background. The background service restarts only when a user is present.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            SetTheme(Application.Current.RequestedTheme);
            if (CurrentUser != null)
            {
                BackgroundAggregatorService.StartBackgroundService();
            }
        }

        /// <summary>
        /// Stops the background service whatever the login state; OnResume starts it again only for
        /// a logged-in user.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps

            BackgroundAggregatorService.StopBackgroundService();
        }

        /// <summary>
        /// Applies the light or dark theme that matches the OS at launch.
        /// </summary>
        protected override void OnStart()
        {
            SetTheme(Application.Current.RequestedTheme);
        }

        // Notification ouverte : chaque clé des données additionnelles mène à sa page.
        internal static async void OnNotificationOpened(OneSignalSDK.Xamarin.Core.NotificationOpenedResult result)
        {
            // Stored before the null check, so AdditionalData also becomes null for a notification
            // without data.
            AdditionalData = result.notification.additionalData;
            // Logged before the null check; GetAdditionalDataToString handles null itself.
            Console.WriteLine(GetAdditionalDataToString(AdditionalData));

            if (AdditionalData == null)
            {
                return;
            }

            // Only the first matching key, in this order, is handled. For example, data with both
            // commentId and newsFeedId opens only the comment. Data with none of these keys, such
            // as only "paystub", opens nothing.
            if (AdditionalData.ContainsKey(NOTIF_AVAILABILITY_SATURDAY_KEY))
            {
                await ShowAvailabilitySaturdayConfirmation();
            }
            else if (AdditionalData.ContainsKey(NOTIF_DISPATCH_NUMBER_KEY))
            {
                await ShowDispatchDetail(AdditionalData);
            }
            else if (AdditionalData.ContainsKey(NOTIF_MESSAGE_USER_ID_KEY))
            {
                // Subscribers are notified before the message page is fetched and shown.
                OnMessageReceive();
                await ShowMessageDetail(AdditionalData);
            }
            else if (AdditionalData.ContainsKey(NOTIF_COMMENT_KEY))
            {
                await ShowComment(AdditionalData);
            }
            else if (AdditionalData.ContainsKey(NOTIF_NEWSFEED_ID_KEY))
            {
                await ShowNewsFeed(AdditionalData);
            }
            else if (AdditionalData.ContainsKey(NOTIF_CONTENT_KEY))
            {
                await ShowContent(AdditionalData);
            }
        }

        /// <summary>
        /// Builds one "Key:x - Value:y" line per entry for console logging.
        /// </summary>
        private static string GetAdditionalDataToString(Dictionary<string, object> additionalData)
        {
            if (additionalData == null)
            {
                return "No Additional Data";
            }
            else
            {
                var result = new StringBuilder();

                foreach (KeyValuePair<string, object> item in additionalData)
                {
                    result.AppendLine(string.Format("Key:{0} - Value:{1}", item.Key, item.Value));
                }

                return result.ToString();
            }
        }

        private static async Task ShowAvailabilitySaturdayConfirmation()
        {
            // Opens the Saturday availability calendar at the current date; nothing in the
            // notification data is read.
            await Application.Current.MainPage.Navigation.PushModalAsync(new Views.Profile.Calendar.CalendarPage(CalendarTypeEnum.AvailabilitySaturday, DateTime.Now));
        }

        private static async Task ShowComment(Dictionary<string, object> additionalData)
        {
            // Throws if the value is not an integer; the exception is not caught here or by the
            // async void caller.
            int commentId = int.Parse(additionalData[NOTIF_COMMENT_KEY].ToString());

            CommentModel comment = DranoLixApiClient.GetCommentById(commentId).Data;

            // A missing or inactive comment opens nothing.
            if (comment != null && comment.IsActive)
            {
                switch (comment.CommentType)
                {
                    case CommentTypeEnum.Content:

                        if (DranoLixApiClient.GetContentById(comment.RelatedId).Data == null)
                        {
                            return;
                        }

                        // Pending mandatory contents take priority: the user is sent to the
                        // mandatory page instead of the commented content.
                        if (DranoLixApiClient.GetMandatoryContents().Data.Length > 0)
                        {
                            await Application.Current.MainPage.Navigation.PushModalAsync(new Views.Formations.MandatoryContentPage());
                        }
                        else
                        {
                            ContentModel content = DranoLixApiClient.GetContentById(comment.RelatedId).Data;
                            CategoryEnum parentCategoryEnum = (CategoryEnum)DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;

                            // Passing commentId lets the detail page open on the notified comment.
                            await Application.Current.MainPage.Navigation.PushModalAsync(new FormationDetail(comment.RelatedId, parentCategoryEnum, false, commentId));
                        }

                        break;
                    case CommentTypeEnum.NewsFeed:

                        NewsFeedInformationModel newsFeed = DranoLixApiClient.GetNewsFeedById(comment.RelatedId).Data;

                        if (newsFeed == null)
                        {
                            return;
                        }

                        // The view is counted on the server. The matching list item's counts are
                        // then copied from the news feed fetched just above, so the open feed list
                        // reflects them.
                        DranoLixApiClient.AddNewsFeedViewCount(comment.RelatedId);

                        // Update NewsFeeds
                        int index = ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList().FindIndex(x => x.Id == comment.RelatedId);

                        if (index > -1)
                        {
                            ViewModel.NewsFeedViewModel.NewsFeedInformationModels[index].ViewCount = newsFeed.ViewCount;
                            ViewModel.NewsFeedViewModel.NewsFeedInformationModels[index].LikeCount = newsFeed.LikeCount;
                        }

                        await Application.Current.MainPage.Navigation.PushModalAsync(new NewsFeedDetailPage(newsFeed, commentId));

                        break;
                    case CommentTypeEnum.Anniversary:

                        // This is counted before the fetch, and a null fetch result still returns
                        // without showing a page.
                        DranoLixApiClient.AddNewsFeedBirthdayViewCount(comment.RelatedId);
                        NewsFeedInformationModel newsFeedBirthday = DranoLixApiClient.GetNewsFeedBirthdayLocalizedByDate(comment.RelatedId).Data;

                        if (newsFeedBirthday == null)
                        {
                            return;
                        }

                        // Birthday items are matched by type and release date, not by Id.
                        int anniversaryIndex = ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList().FindIndex(x => x.Type == NewsFeedType.Anniversary && x.ReleaseDate == newsFeedBirthday.ReleaseDate);

                        if (anniversaryIndex > -1)
                        {
                            ViewModel.NewsFeedViewModel.NewsFeedInformationModels[anniversaryIndex].ViewCount = newsFeedBirthday.ViewCount;
                            ViewModel.NewsFeedViewModel.NewsFeedInformationModels[anniversaryIndex].LikeCount = newsFeedBirthday.LikeCount;
                        }

                        await Application.Current.MainPage.Navigation.PushModalAsync(new NewsFeedDetailPage(newsFeedBirthday, commentId));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Any pending mandatory content takes priority over the requested content. A missing
        /// content item opens nothing.
        /// </summary>
        private static async Task ShowContent(Dictionary<string, object> additionalData)
        {
            if (additionalData.ContainsKey(NOTIF_CONTENT_KEY))
            {
                if (HasMandatoryContents())
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new Views.Formations.MandatoryContentPage());
                }
                else
                {
                    int contentId = int.Parse(additionalData[NOTIF_CONTENT_KEY].ToString());
                    ContentModel content = DranoLixApiClient.GetContentById(contentId).Data;

                    if (content == null)
                    {
                        return;
                    }

                    CategoryEnum parentCategoryEnum = (CategoryEnum)DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;

                    await Application.Current.MainPage.Navigation.PushModalAsync(new FormationDetail(contentId, parentCategoryEnum));
                }
            }
        }

        private static async Task ShowDispatchDetail(Dictionary<string, object> additionalData)
        {
            string dispatchNumber = additionalData[NOTIF_DISPATCH_NUMBER_KEY].ToString();

            ResultData<DispatchModel> dispatchResult = DranoLixApiClient.GetDispatch(dispatchNumber);

            // A failed call and an empty result both end silently without a page.
            if (dispatchResult.Result != Result.Success)
            {
                return;
            }

            if (dispatchResult.Data == null)
            {
                return;
            }

            // Opens the schedule calendar at the dispatch's project date instead of a dispatch
            // detail page.
            await Application.Current.MainPage.Navigation.PushModalAsync(new Views.Profile.Calendar.CalendarPage(CalendarTypeEnum.Schedule, dispatchResult.Data.ProjectDate));
        }

        private static async Task ShowMessageDetail(Dictionary<string, object> additionalData)
        {
            string dispatchNumber = additionalData[NOTIF_MESSAGE_USER_ID_KEY].ToString();

            // The value is parsed as an integer message id; a non-integer throws.
            ResultData<ReadMessageModel> messageResult = DranoLixApiClient.GetMessage(int.Parse(dispatchNumber));

            if (messageResult.Result != Result.Success)
            {
                return;
            }

            if (messageResult.Data == null)
            {
                return;
            }

            await Application.Current.MainPage.Navigation.PushModalAsync(new Views.Profile.MessageDetailPage(messageResult.Data));
        }

        /// <summary>
        /// Counts the view on the server first. Sub-keys are then checked in a fixed order,
        /// training, event, survey and content, and the plain news feed detail is the fallback.
        /// </summary>
        private static async Task ShowNewsFeed(Dictionary<string, object> additionalData)
        {
            int newsFeedId = int.Parse(additionalData[NOTIF_NEWSFEED_ID_KEY].ToString());

            // Contact personalized notification
            DranoLixApiClient.AddNewsFeedViewCount(newsFeedId);

            if (additionalData.ContainsKey(NOTIF_NEWSFEED_TRAINING_KEY))
            {
                int trainingId = Int32.Parse(additionalData[NOTIF_NEWSFEED_TRAINING_KEY].ToString());
                // For training, no modal is pushed. The topmost page is found: the last modal,
                // otherwise the main page. A NavigationPage is unwrapped to its current page, and
                // only a FramePage gets NavigateToTrainingMenu. For example, MainPage =
                // NavigationPage(FramePage) with no modals reaches the FramePage; any other page
                // means nothing happens.
                Page shown = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;
                (((shown as NavigationPage)?.CurrentPage ?? shown) as FramePage)?.NavigateToTrainingMenu(trainingId);
            }
            else
            {
                if (additionalData.ContainsKey(NOTIF_NEWSFEED_EVENT_KEY))
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new EventDetail(int.Parse(additionalData[NOTIF_NEWSFEED_EVENT_KEY].ToString())));
                }
                else
                {
                    if (additionalData.ContainsKey(NOTIF_NEWSFEED_SURVEY_KEY))
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(new Views.NewsFeed.SurveyDetailPage(int.Parse(additionalData[NOTIF_NEWSFEED_SURVEY_KEY].ToString())));
                    }
                    else
                    {
                        if (additionalData.ContainsKey(NOTIF_CONTENT_KEY))
                        {
                            // The same rule as ShowContent: pending mandatory content is shown
                            // before the requested content.
                            if (DranoLixApiClient.GetMandatoryContents().Data.Length > 0)
                            {
                                await Application.Current.MainPage.Navigation.PushModalAsync(new Views.Formations.MandatoryContentPage());
                            }
                            else
                            {
                                int contentId = int.Parse(additionalData[NOTIF_CONTENT_KEY].ToString());
                                ContentModel content = DranoLixApiClient.GetContentById(contentId).Data;
                                CategoryEnum parentCategoryEnum = (CategoryEnum)DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;

                                await Application.Current.MainPage.Navigation.PushModalAsync(new FormationDetail(contentId, parentCategoryEnum));
                            }
                        }
                        else
                        {
                            // Contact personalized notification
                            DranoLixApiClient.AddNewsFeedViewCount(newsFeedId);

                            NewsFeedInformationModel newsFeed = DranoLixApiClient.GetNewsFeedById(newsFeedId).Data;

                            // Update NewsFeeds
                            int index = ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList().FindIndex(x => x.Id == newsFeedId);
                            if (index > -1)
                            {
                                ViewModel.NewsFeedViewModel.NewsFeedInformationModels[index].ViewCount = newsFeed.ViewCount;
                                ViewModel.NewsFeedViewModel.NewsFeedInformationModels[index].LikeCount = newsFeed.LikeCount;
                            }

                            await Application.Current.MainPage.Navigation.PushModalAsync(new NewsFeedDetailPage(newsFeed));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dark uses the dark resources; Light and Unspecified both fall to the light resources.
        /// </summary>
        private void SetTheme(OSAppTheme theme)
        {
            if (theme == OSAppTheme.Dark)
            {
                Resources.ApplyDarkTheme();
            }
            else
            {
                Resources.ApplyLightTheme();
            }
        }
    }
}
