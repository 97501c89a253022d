/*
 * Code-behind for the news feed view. It binds a feed list to a NewsFeedViewModel and, when an
 * item is tapped, routes it to a destination chosen by the ids the item carries: event, content,
 * training, survey, or otherwise the generic detail page. It also handles likes, the
 * likes/comments popup, inline expand and collapse, and a debounced search whose results are
 * routed the same way. Most tap handlers share the isTapped flag, so a second tap is dropped while
 * one is still being handled. currentModel passes the chosen item to the popup builder, and
 * throttleCts links successive search keystrokes.
 */
using Newtonsoft.Json;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Formations;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        /// <summary>
        /// The same instance the constructor stores in App.ViewModel.NewsFeedViewModel, so this
        /// field and that global point to one view model.
        /// </summary>
        private readonly NewsFeedViewModel viewModel;
        /// <summary>
        /// The item last picked by LikeList_Tapped or ShowComments_Tapped; OpenMediaSocialPopup
        /// reads it to build the popup's view model.
        /// </summary>
        private NewsFeedInformationModel currentModel;
        /// <summary>
        /// Re-entrancy guard set at the start of a handler and cleared at its end. In the async
        /// handlers it stays set across the awaited navigation, so taps during a modal push are
        /// ignored.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// Replaced on every search keystroke; cancelling the previous instance abandons the search
        /// that was still waiting on its delay.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();

        public NewsFeedListView()
        {
            InitializeComponent();
            // The social tabs template gets a back-reference to this view before its content is
            // materialised.
            socialTabs.Content = (View)new SocialTabsTemplate { root = this }.LoadDataTemplate();
            // Every construction replaces the app-wide feed view model, and ViewMore_OnTapped
            // later reaches the list through that global.
            App.ViewModel.NewsFeedViewModel = new NewsFeedViewModel();
            viewModel = App.ViewModel.NewsFeedViewModel;
            BindingContext = viewModel;
        }

        public void OnAppearing()
        {
        }

        public void OnDisappearing()
        {
            viewModel.ResetViewMore();
        }

        /// <summary>
        /// Anniversary items have no single id, so their comments are keyed by a date key derived
        /// from ReleaseDate. Every other item uses its Id. indexTab picks the popup's initial tab.
        /// </summary>
        private void BuildSocialMediaViewModel(NewsFeedInformationModel model, int indexTab)
        {
            if (model.Type == NewsFeedType.Anniversary)
            {
                viewModel.SocialMediaViewModel = new(CommentTypeEnum.Anniversary, model.ReleaseDate.ConvertToDateKey(), indexTab);
            }
            else
            {
                viewModel.SocialMediaViewModel = new(CommentTypeEnum.NewsFeed, model.Id, indexTab);
            }

            // Each call creates a fresh SocialMediaViewModel, so the failure handler is attached
            // to the new instance each time.
            viewModel.SocialMediaViewModel.OnCommentCreationFailed += Raise_OnCommentCreationFailed;
        }

        private void CloseFakePopup_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            viewModel.IsFakePopupVisible = false;
            isTapped = false;
        }

        private void CloseSearch_OnTapped(object sender, EventArgs e)
        {
            searchEntry.Text = string.Empty;
            viewModel.SearchPanelVisible = false;
        }

        /// <summary>
        /// Records a view, then opens the item's destination. Logging runs in the background, while
        /// the view-count and lookup API calls are read synchronously through .Data before
        /// navigating.
        /// </summary>
        private async void ImageTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            var model = (NewsFeedInformationModel)((TappedEventArgs)e).Parameter;
            int viewCount;

            // Anniversary items log their date key with "0". Non-event items log "1|" plus "1" or
            // "0" for whether a video URL is present. Event items are logged further down, because
            // their video flag comes from the fetched event.
            if (model.Type == NewsFeedType.Anniversary)
            {
                int dateKey = model.ReleaseDate.ConvertToDateKey();
                Task.Run(() => ActivityLogHelper.Log(ActivityEnum.NewsFeedTapped, dateKey, 0.ToString()));
                viewCount = App.DranoLixApiClient.AddNewsFeedBirthdayViewCount(dateKey).Data;
            }
            else
            {
                if (!model.EventId.HasValue)
                {
                    Task.Run(() => ActivityLogHelper.Log(ActivityEnum.NewsFeedTapped, model.Id, 1.ToString() + "|" + (string.IsNullOrEmpty(model.VideoUrl) ? "0" : "1")));
                }

                viewCount = App.DranoLixApiClient.AddNewsFeedViewCount(model.Id).Data;
            }

            // The count returned by the server replaces the local value rather than being
            // incremented.
            model.ViewCount = viewCount;

            // Destinations are checked in a fixed order (EventId, ContentId, TrainingId,
            // SurveyId), and the first id present wins. An item with both an event and a survey
            // therefore opens the event.
            if (model.EventId.HasValue)
            {
                EventModel eventModel = App.DranoLixApiClient.GetEvent(model.EventId.Value).Data;
                Task.Run(() => ActivityLogHelper.Log(ActivityEnum.NewsFeedTapped, model.Id, 1.ToString() + "|" + (string.IsNullOrEmpty(eventModel.VideoUrl) ? "0" : "1")));
                await Navigation.PushModalAsync(new EventDetail(eventModel));
                isTapped = false;
                return;
            }

            if (model.ContentId.HasValue)
            {
                // Any pending mandatory content takes priority, so the user sees
                // MandatoryContentPage instead of the requested content.
                if (App.DranoLixApiClient.GetMandatoryContents().Data.Length != 0)
                {
                    await Navigation.PushModalAsync(new MandatoryContentPage(), true);
                }
                else
                {
                    ContentModel content = App.DranoLixApiClient.GetContentById(model.ContentId.Value).Data;

                    // The parent category comes from the content's training id and is cast to
                    // CategoryEnum for FormationDetail.
                    CategoryEnum parentCategory = (CategoryEnum)App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;

                    await Navigation.PushModalAsync(new FormationDetail(content.Id, parentCategory));
                }

                isTapped = false;
                return;
            }

            // Training items switch the hosting FramePage's menu instead of pushing a modal, so
            // there is nothing to await.
            if (model.TrainingId.HasValue)
            {
                ((FramePage)XamarinHelper.FindParentPage(this)).NavigateToTrainingMenu(model.TrainingId.Value);
                isTapped = false;
                return;
            }

            if (model.SurveyId.HasValue)
            {
                await Navigation.PushModalAsync(new SurveyDetailPage(model.SurveyId.Value));
                isTapped = false;
                return;
            }

            await Navigation.PushModalAsync(new NewsFeedDetailPage(model));
            isTapped = false;
        }

        /// <summary>
        /// Sends the opposite of the current Liked state and takes LikeCount from the server's
        /// reply before flipping Liked locally. For example, with Liked false, true is sent, the
        /// returned count is stored, and Liked becomes true.
        /// </summary>
        private void Like_OnClicked(object sender, EventArgs e)
        {
            if (sender is Label btnLike)
            {
                if (btnLike.BindingContext is NewsFeedInformationModel model)
                {
                    if (model.Type == NewsFeedType.Anniversary)
                    {
                        // Anniversary likes are keyed by the calendar date of ReleaseDate, with
                        // its time part dropped.
                        LikeModel likeModel = App.DranoLixApiClient.LikeNewsFeedBirthday(model.ReleaseDate.Date, !model.Liked).Data;
                        model.LikeCount = likeModel.LikeCount;
                    }
                    else
                    {
                        LikeModel likeModel = App.DranoLixApiClient.LikeNewsFeed(model.Id, !model.Liked).Data;
                        model.LikeCount = likeModel.LikeCount;
                    }

                    model.Liked = !model.Liked;
                }
            }
        }

        private void LikeList_Tapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            // The as-casts give null when the tap carries no feed item parameter.
            currentModel = (e as TappedEventArgs)?.Parameter as NewsFeedInformationModel;
            // Opens the popup on tab 0; ShowComments_Tapped opens the same popup on tab 1.
            OpenMediaSocialPopup(0);
            isTapped = false;
        }

        private void ListSuggest_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            var selectedUser = (MobileEmployeeModel)e.ItemData;
            // Hands the chosen employee to the social view model, which owns the comment text
            // being edited.
            viewModel.SocialMediaViewModel.SelectSuggestUser(selectedUser);
            isTapped = false;
        }

        private void MessageInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.SocialMediaViewModel.MessageInput_OnTextChanged(sender, e);
        }

        /// <summary>
        /// Builds a new social view model for currentModel every time, then shows the overlay popup
        /// bound to IsFakePopupVisible.
        /// </summary>
        private void OpenMediaSocialPopup(int selectedIndexTab)
        {
            BuildSocialMediaViewModel(currentModel, selectedIndexTab);

            viewModel.IsFakePopupVisible = true;
        }

        /// <summary>
        /// Empty text clears the results to null. One or two characters do nothing and leave the
        /// previous results shown. Three or more start a load that is not awaited: "ab" is ignored,
        /// while "abc" searches.
        /// </summary>
        private void PerformSearch(string filterString)
        {
            if (string.IsNullOrEmpty(filterString))
            {
                viewModel.ResultList = null;
                return;
            }

            if (filterString.Length >= 3)
            {
                _ = viewModel.LoadResultsAsync(filterString);
            }
        }

        private void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            // ItemsSourceRefresh is called synchronously here, so the refreshing indicator is
            // cleared as soon as it returns.
            pullToRefresh.IsRefreshing = true;
            viewModel.ItemsSourceRefresh();
            pullToRefresh.IsRefreshing = false;
        }

        private void Raise_OnCommentCreationFailed(object sender, EventArgs e)
        {
            // The alert is fire-and-forget; the handler does not wait for the user to dismiss it.
            _ = Application.Current.MainPage.DisplayAlert(Pelberia.Mobile.Properties.Resources.Error, Pelberia.Mobile.Properties.Resources.SorryUnableToCreateAComment, Pelberia.Mobile.Properties.Resources.Ok);
        }

        /// <summary>
        /// Opens a search hit. It closes the panel, fetches the full feed item by the result id,
        /// hides the keyboard and empties the results, then routes with the same precedence as the
        /// image tap. Taps on other item types just clear the guard.
        /// </summary>
        private async void SearchListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            object item = e.ItemData;

            if (item is NewsFeedSearchResultModel result)
            {
                viewModel.SearchPanelVisible = false;
                NewsFeedInformationModel newsFeedInformation = App.DranoLixApiClient.GetNewsFeedById(result.Id).Data;

                DependencyService.Get<IKeyboardHelper>().HideKeyboard();

                // The results become an empty list here, whereas PerformSearch sets them to null
                // on empty text.
                viewModel.ResultList = new List<NewsFeedSearchResultModel>();

                if (!newsFeedInformation.EventId.HasValue)
                {
                    // The current search text is logged with the video flag, taken from the item
                    // or, for event items, from the fetched event.
                    Task.Run(() => ActivityLogHelper.Log(ActivityEnum.SearchNewsFeed, result.Id, searchEntry.Text + "|" + (string.IsNullOrEmpty(newsFeedInformation.VideoUrl) ? "0" : "1")));
                }

                if (newsFeedInformation.EventId.HasValue)
                {
                    EventModel eventModel = App.DranoLixApiClient.GetEvent(newsFeedInformation.EventId.Value).Data;
                    Task.Run(() => ActivityLogHelper.Log(ActivityEnum.SearchNewsFeed, result.Id, searchEntry.Text + "|" + (string.IsNullOrEmpty(eventModel.VideoUrl) ? "0" : "1")));
                    await Navigation.PushModalAsync(new EventDetail(eventModel));
                    // The search box is cleared only after the event page has been pushed.
                    searchEntry.Text = string.Empty;
                    isTapped = false;
                    return;
                }

                // Non-event hits clear the search box before navigating.
                searchEntry.Text = string.Empty;

                if (newsFeedInformation.ContentId.HasValue)
                {
                    if (App.DranoLixApiClient.GetMandatoryContents().Data.Length != 0)
                    {
                        await Navigation.PushModalAsync(new MandatoryContentPage(), true);
                    }
                    else
                    {
                        ContentModel content = App.DranoLixApiClient.GetContentById(newsFeedInformation.ContentId.Value).Data;
                        CategoryEnum parentCategory = (CategoryEnum)App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;
                        await Navigation.PushModalAsync(new FormationDetail(content.Id, parentCategory));
                    }

                    isTapped = false;
                    return;
                }

                if (newsFeedInformation.TrainingId.HasValue)
                {
                    ((FramePage)XamarinHelper.FindParentPage(Parent)).NavigateToTrainingMenu(newsFeedInformation.TrainingId.Value);
                    isTapped = false;
                    return;
                }

                if (newsFeedInformation.SurveyId.HasValue)
                {
                    await Navigation.PushModalAsync(new SurveyDetailPage(newsFeedInformation.SurveyId.Value));
                    isTapped = false;
                    return;
                }

                // Items without any special id fall through to the generic detail page.
                await Navigation.PushModalAsync(new NewsFeedDetailPage(newsFeedInformation));
            }

            isTapped = false;
        }

        private void SfNewsFeedListView_OnLoaded(object sender, ListViewLoadedEventArgs e)
        {
            // Once the list has loaded, its items are refreshed and the layout is forced again.
            sfNewsFeedListView.RefreshListViewItem(-1, -1, false);
            sfNewsFeedListView.ForceLayout();
        }

        private void ShowComments_Tapped(object sender, EventArgs e)
        {
            // The type checks come before the guard, so taps without a feed item leave isTapped
            // untouched.
            if ((e as Xamarin.Forms.TappedEventArgs) == null)
            {
                return;
            }

            if ((e as Xamarin.Forms.TappedEventArgs).Parameter is not NewsFeedInformationModel model)
            {
                return;
            }

            if (isTapped)
            {
                return;
            }

            isTapped = true;
            currentModel = model;
            OpenMediaSocialPopup(1);
            isTapped = false;
        }

        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Debounce: Interlocked.Exchange installs a new source and cancels the old one, which
            // cancels the earlier pending delay. The continuation runs only if its 500 ms delay
            // completes, and it runs on the UI context captured here. Typing "a", "ab" and "abc"
            // less than 500 ms apart searches only "abc", 500 ms after the last key.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            _ = Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token)
                    .ContinueWith(_ => PerformSearch(e.NewTextValue), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ViewLess_OnTapped(object sender, EventArgs e)
        {
            if ((e as Xamarin.Forms.TappedEventArgs) == null)
            {
                return;
            }

            if (isTapped)
            {
                return;
            }

            isTapped = true;
            var model = (NewsFeedInformationModel)(((TappedEventArgs)e).Parameter);
            // The tapped model is located in the feed list by IndexOf, and that list element's
            // detail panel is collapsed.
            var index = viewModel.NewsFeedInformationModels.ToList().IndexOf(model);
            viewModel.NewsFeedInformationModels[index].IsDetailVisible = false;
            isTapped = false;
        }

        /// <summary>
        /// Expands an item inline, or opens its destination using the same precedence as the image
        /// tap. A view is recorded first.
        /// </summary>
        private async void ViewMore_OnTapped(object sender, EventArgs e)
        {
            if ((e as Xamarin.Forms.TappedEventArgs) == null)
            {
                return;
            }

            if (isTapped)
            {
                return;
            }

            isTapped = true;
            var model = (NewsFeedInformationModel)(((TappedEventArgs)e).Parameter);

            if (model.Type == NewsFeedType.Anniversary)
            {
                int dateKey = model.ReleaseDate.ConvertToDateKey();
                Task.Run(() => ActivityLogHelper.Log(ActivityEnum.ViewMore, dateKey, 0.ToString()));
                // For anniversaries the server's returned count is discarded.
                _ = App.DranoLixApiClient.AddNewsFeedBirthdayViewCount(dateKey);
            }
            else
            {
                Task.Run(() => ActivityLogHelper.Log(ActivityEnum.ViewMore, model.Id, 1.ToString()));
                // Writes the server's view count onto the matching element of the global feed
                // list, which is the same list this view binds to.
                App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.IndexOf(model)].ViewCount = App.DranoLixApiClient.AddNewsFeedViewCount(model.Id).Data;
            }

            // Runs for both item types after the server call, so the displayed count is one more
            // than before the server value was applied. For example, a server reply of 7 on a
            // regular item shows 8.
            model.ViewCount++;

            if (model.EventId.HasValue)
            {
                // EventDetail is built from the event id alone; the image and search handlers
                // fetch the EventModel first.
                await Navigation.PushModalAsync(new EventDetail(model.EventId.Value));
                isTapped = false;
                return;
            }

            if (model.ContentId.HasValue)
            {
                if (App.DranoLixApiClient.GetMandatoryContents().Data.Length != 0)
                {
                    await Navigation.PushModalAsync(new MandatoryContentPage(), true);
                }
                else
                {
                    ContentModel content = App.DranoLixApiClient.GetContentById(model.ContentId.Value).Data;

                    CategoryEnum parentCategory = (CategoryEnum)App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;

                    await Navigation.PushModalAsync(new FormationDetail(content.Id, parentCategory));
                }

                isTapped = false;
                return;
            }

            if (model.TrainingId.HasValue)
            {
                ((FramePage)XamarinHelper.FindParentPage(this)).NavigateToTrainingMenu(model.TrainingId.Value);
                isTapped = false;
                return;
            }

            if (model.SurveyId.HasValue)
            {
                await Navigation.PushModalAsync(new SurveyDetailPage(model.SurveyId.Value));
                isTapped = false;
                return;
            }

            // Only items with no destination id reach this point and are expanded in place.
            model.IsAnniversaryType = model.Type == NewsFeedType.Anniversary;

            // AlreadyViewDetail makes the birthday list load only the first time an anniversary
            // item is expanded; later expansions reuse it.
            if (!model.AlreadyViewDetail)
            {
                model.AlreadyViewDetail = true;

                if (model.Type == NewsFeedType.Anniversary)
                {
                    model.UsersBirthday = App.DranoLixApiClient.GetUsersBirthday(model.ReleaseDate).Data;
                }
            }

            model.IsDetailVisible = true;
            isTapped = false;
        }

        private void VisualElement_OnFocused(object sender, FocusEventArgs e)
        {
            // Focusing the search entry shows the results panel, and losing focus hides it again.
            viewModel.SearchPanelVisible = true;
        }

        private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
        {
            viewModel.SearchPanelVisible = false;
        }
    }
}
