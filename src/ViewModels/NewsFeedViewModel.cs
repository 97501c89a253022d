/*
 * Supplies the news-feed list, the search results and the social-media popup state for the feed
 * page. The constructor and ItemsSourceRefresh both fetch the feed with the same filter arguments
 * and wrap the items in a new ObservableCollection. They then pass it through
 * SetNewsFeedWithGoodHtml, which rewrites each item's Text and publishes the collection.
 * ItemsSourceRefresh also handles an expired session by logging in again with the stored
 * credentials.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels
{
    public class NewsFeedViewModel : BaseViewModel
    {
        private bool isFakePopupVisible;
        private List<NewsFeedSearchResultModel> resultList;
        private bool searchPanelVisible;

        private SocialMediaViewModel socialMediaViewModel;

        public NewsFeedViewModel()
        {
            var apiResult = App.DranoLixApiClient.GetNewsFeedFiltered(0, 100);
            // Any result other than Success leaves NewsFeedInformationModels null, as it also
            // stays when Data is null.
            if (apiResult.Result != Result.Success)
            {
                return;
            }
            if (apiResult.Data != null)
            {
                newsFeedInformationModels = new ObservableCollection<NewsFeedInformationModel>(apiResult.Data);
                SetNewsFeedWithGoodHtml();
            }
        }

        #region properties
        public string FullName
        {
            get => fullname;
            set
            {
                fullname = value;
                NotifyPropertyChanged(nameof(FullName));
            }
        }

        public bool IsFakePopupVisible
        {
            get => isFakePopupVisible;
            set
            {
                isFakePopupVisible = value;
                NotifyPropertyChanged(nameof(IsFakePopupVisible));
            }
        }

        /// <summary>
        /// Fixed value with no backing field and no notification.
        /// </summary>
        public int MaxCharacters
        {
            get => 150;
        }

        public ObservableCollection<NewsFeedInformationModel> NewsFeedInformationModels
        {
            get => newsFeedInformationModels;
            set
            {
                newsFeedInformationModels = value;
                NotifyPropertyChanged(nameof(NewsFeedInformationModels));
            }
        }

        public List<NewsFeedSearchResultModel> ResultList
        {
            get => resultList;
            set
            {
                resultList = value;
                NotifyPropertyChanged(nameof(ResultList));
            }
        }

        public bool SearchPanelVisible
        {
            get => searchPanelVisible;
            set
            {
                searchPanelVisible = value;
                NotifyPropertyChanged(nameof(SearchPanelVisible));
            }
        }

        public SocialMediaViewModel SocialMediaViewModel
        {
            get => socialMediaViewModel;
            set
            {
                socialMediaViewModel = value;
                NotifyPropertyChanged(nameof(SocialMediaViewModel));
            }
        }

        /// <summary>
        /// Private auto-properties serve as backing stores for FullName and
        /// NewsFeedInformationModels; writing them directly raises no notification.
        /// </summary>
        private string fullname { get; set; }

        private ObservableCollection<NewsFeedInformationModel> newsFeedInformationModels { get; set; }
        #endregion properties

        #region methods
        public void ItemsSourceRefresh()
        {
            var apiResult = App.DranoLixApiClient.GetNewsFeedFiltered(0, 100);
            // If result is unauthorized we need to relogin the session was expired
            if (apiResult.Result == Result.Unauthorized)
            {
                var apiLogin = App.DranoLixApiClient.Login(new User { Username = App.GlobalOptions.LastUsername, Password = App.GlobalOptions.LastPassword });
                // if relogin is unsuccessfull we go back to the login page
                if (apiLogin.Result != Result.Success)
                {
                    // The method continues after swapping the main page, so the feed is fetched
                    // again whether or not the login succeeded.
                    Application.Current.MainPage = new NavigationPage(new Views.LoginPage());
                }
                apiResult = App.DranoLixApiClient.GetNewsFeedFiltered(0, 100);
                // When this retry returns data, the collection is built here and then again below
                // from the same result; when it returns none, the method stops at the null check.
                if (apiResult.Data != null)
                {
                    newsFeedInformationModels = new ObservableCollection<NewsFeedInformationModel>(apiResult.Data);
                    SetNewsFeedWithGoodHtml();
                }
            }
            if (apiResult.Data == null)
            {
                return;
            }
            newsFeedInformationModels = new ObservableCollection<NewsFeedInformationModel>(apiResult.Data);
            SetNewsFeedWithGoodHtml();
        }

        public async Task<List<NewsFeedSearchResultModel>> LoadResultsAsync(string searchQuery)
        {
            var apiResult = await App.DranoLixApiClient.SearchNewsFeed(searchQuery);
            // ResultList is null rather than empty when nothing matches, while the returned list
            // is never null: zero hits give ResultList null and return an empty list.
            ResultList = apiResult.Data != null && apiResult.Data.Length != 0 ? apiResult.Data.ToList() : null;
            return apiResult.Data?.ToList() ?? new List<NewsFeedSearchResultModel>();
        }

        public void ResetViewMore()
        {
            if (NewsFeedInformationModels != null)
            {
                // Sets both detail flags to false on every item; a feed that never loaded is
                // skipped.
                NewsFeedInformationModels.ForEach(x => { x.AlreadyViewDetail = false; x.IsDetailVisible = false; });
            }
        }
        #endregion methods

        #region private methods
        private void SetNewsFeedWithGoodHtml()
        {
            // Changes the items in place, replacing each Text with HtmlHelper.CompleteHtml applied
            // to it.
            newsFeedInformationModels.ForEach(x => x.Text = HtmlHelper.CompleteHtml(x.Text, 14));
            // Assigned through the property so the setter raises NewsFeedInformationModels. The
            // setter does not compare values, so reassigning the same collection still notifies
            // bindings.
            NewsFeedInformationModels = newsFeedInformationModels;
        }
        #endregion private methods
    }
}
