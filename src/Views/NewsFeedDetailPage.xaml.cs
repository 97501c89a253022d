/*
 * Shows one news feed item in detail: the constructor builds a view model from the passed model,
 * fills the tab and image carousel templates, and shows a "click here" label for survey, event and
 * content items. It then binds the page and sets up the video unless the item was not found. While
 * a video is present, device orientation events toggle the player's full screen. The like and
 * comment handlers call the API client and copy the result into the app-wide feed list. Comments
 * and likes open an in-page popup backed by a new SocialMediaViewModel. When a commentId is given,
 * OnAppearing opens that popup and the comment list scrolls to the comment once it has loaded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.PopupLayout;

using UXDivers.Grial;
using Syncfusion.XForms.TextInputLayout;

using Pelberia.Mobile.Views.NewsFeed;
using Pelberia.Mobile.Views.Formations;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedDetailPage : ContentPage
    {
        /// <summary>
        /// Tracks whether the player was put in full screen, so that the orientation handler
        /// toggles only on a change between portrait and landscape.
        /// </summary>
        bool isFullScreen = false;
        /// <summary>
        /// Set while a tap handler runs and cleared when it ends, so a handler does not run again
        /// while it is already running.
        /// </summary>
        bool isTapped = false;
        readonly NewsFeedViewDetailModel viewModel;
        /// <summary>
        /// Comment to scroll to. It is cleared after the first scroll, which also keeps later
        /// OnAppearing calls from reopening the popup.
        /// </summary>
        int? commentId;

        public NewsFeedDetailPage(NewsFeedInformationModel model, int? commentId = null)
        {
            InitializeComponent();
            socialTabs.Content = (View)LoadSocialTabTemplate();
            carousel.ItemTemplate = CreateImageItemTemplate();

            this.commentId = commentId;
            viewModel = new NewsFeedViewDetailModel(model);

            switch (viewModel.Model.Type)
            {
                case NewsFeedType.Survey:
                case NewsFeedType.Event:
                case NewsFeedType.Content:
                    // The resource key is "ClickHereToView" followed by the enum's numeric value,
                    // so a type whose value is 3 reads the key ClickHereToView3.
                    lblClickHere.Text = Pelberia.Mobile.Properties.Resources.ResourceManager.GetString("ClickHereToView" + ((int)viewModel.Model.Type), Pelberia.Mobile.Properties.Resources.Culture);
                    lblClickHere.IsVisible = true;
                    break;
                default:
                    break;
            }

            this.BindingContext = viewModel;

            // A missing item keeps its binding, which lets the page show its not-found state, but
            // it gets no video setup.
            if (viewModel.NotFound)
            {
                return;
            }

            SetVideo();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!viewModel.NotFound && !string.IsNullOrEmpty(viewModel.Model.VideoUrl))
            {
                var service = DependencyService.Get<IDeviceOrientationServiceLocator>().Service;
                // Removing the handler before adding it leaves exactly one subscription. This also
                // replaces the one SetVideo made during construction, so repeated appearances do
                // not stack handlers.
                service.OrientationChanged -= Service_OrientationChanged;
                service.OrientationChanged += Service_OrientationChanged;
            }
            // Index 1 selects the comments tab, so a page opened for a given comment starts with
            // its comments shown.
            if (commentId.HasValue) OpenMediaSocialPopup(1, true);
        }

        protected override void OnDisappearing()
        {
            DependencyService.Get<IDeviceOrientationServiceLocator>().Service
                .OrientationChanged -= Service_OrientationChanged;
            base.OnDisappearing();
        }

        private void BuildSocialMediaViewModel(NewsFeedInformationModel model, int indexTab)
        {
            // Anniversary entries have no single id, so their comments are keyed by the release
            // date turned into a date key. All other types use the item Id.
            if (model.Type == NewsFeedType.Anniversary)
            {
                viewModel.SocialMediaViewModel = new SocialMediaViewModel(CommentTypeEnum.Anniversary, model.ReleaseDate.ConvertToDateKey(), indexTab);
            }
            else
            {
                viewModel.SocialMediaViewModel = new SocialMediaViewModel(CommentTypeEnum.NewsFeed, model.Id, indexTab);
            }

            // Every call creates a new SocialMediaViewModel, so these handlers are attached to
            // that new instance each time.
            viewModel.SocialMediaViewModel.OnCommentCreationFailed += Raise_OnCommentCreateFailed;
            viewModel.SocialMediaViewModel.OnCommentCreationSucceed += Raise_OnCommentCreateSucceed;
        }

        private void CloseFakePopup_OnTapped(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            // Closing the popup runs SetVideo again, which sets the player source anew or
            // collapses the video row.
            SetVideo();

            viewModel.IsFakePopupVisible = false;
            isTapped = false;
        }

        private void Like_OnClicked(object sender, EventArgs e)
        {
            LikeModel resultLike;
            // A snapshot list is taken so FindIndex can be used. The index found is then applied
            // to the live collection, which assumes both have the same order.
            var newsFeedInformationModels = App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels.ToList();
            int listNewPosition;

            if (viewModel.IsAnniversaryType)
            {
                // The request asks for the opposite of the current state, so an unliked item is
                // sent true.
                resultLike = App.DranoLixApiClient.LikeNewsFeedBirthday(viewModel.Model.ReleaseDate, !viewModel.Liked).Data;

                listNewPosition = newsFeedInformationModels.FindIndex(x => x.Type == NewsFeedType.Anniversary && x.ReleaseDate == viewModel.Model.ReleaseDate);
            }
            else
            {
                resultLike = App.DranoLixApiClient.LikeNewsFeed(viewModel.Model.Id, !viewModel.Liked).Data;
                listNewPosition = newsFeedInformationModels.FindIndex(x => x.Id == viewModel.Model.Id);
            }

            // A null result means nothing changed, so neither the feed list nor this page is
            // updated.
            if (resultLike == null) return;

            // An index of -1 means the item is not in the loaded feed, and only this page is
            // updated.
            if (listNewPosition > -1)
            {
                App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[listNewPosition].LikeCount = resultLike.LikeCount;
                // This must run before the line that flips viewModel.Liked. With Liked false, the
                // list entry is set to true, and then the page's Liked also becomes true.
                App.ViewModel.NewsFeedViewModel.NewsFeedInformationModels[listNewPosition].Liked = !viewModel.Liked;
            }

            viewModel.LikeCount = resultLike.LikeCount;
            viewModel.Liked = !viewModel.Liked;
        }

        private void LikeList_Tapped(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            OpenMediaSocialPopup(1);

            isTapped = false;
        }

        private void ListSuggest_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            // Items in the suggestion list are employees, and picking one passes it to the social
            // view model.
            var result = (MobileEmployeeModel)e.ItemData;
            viewModel.SocialMediaViewModel.SelectSuggestUser(result);

            isTapped = false;
        }

        private void MessageInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.SocialMediaViewModel.MessageInput_OnTextChanged(sender, e);
        }

        private void OpenMediaSocialPopup(int selectedIndexTab, bool fakePopup = false)
        {
            BuildSocialMediaViewModel(viewModel.Model, selectedIndexTab);

            viewModel.IsFakePopupVisible = true;
        }

        private void Raise_OnCommentCreateFailed(object sender, EventArgs e)
        {
            DisplayAlert(Pelberia.Mobile.Properties.Resources.Error, Pelberia.Mobile.Properties.Resources.SorryUnableToCreateAComment, Pelberia.Mobile.Properties.Resources.Ok);
        }

        private void Raise_OnCommentCreateSucceed(object sender, EventArgs e)
        {
            // The comment count arrives as EventArg<int>. EventArgs has no such conversion, so the
            // cast goes through object and takes Data as the new count.
            viewModel.CommentCount = ((Xamarin.Forms.Internals.EventArg<int>)(object)e).Data;
        }

        private void Service_OrientationChanged(object sender, EventArgs e)
        {
            var service = DependencyService.Get<IDeviceOrientationServiceLocator>().Service;
            {
                if (service.IsLandscape)
                {
                    if (!isFullScreen)
                    {
                        // The toggle and the flag update are posted to the main thread, because
                        // the player has to be changed on the UI thread.
                        Task.Run(() => { Device.BeginInvokeOnMainThread(() => { VideoPlayer.ToggleFullScreen(); isFullScreen = true; }); });
                    }
                }
                else
                {
                    if (isFullScreen)
                    {
                        Task.Run(() => { Device.BeginInvokeOnMainThread(() => { VideoPlayer.ToggleFullScreen(); isFullScreen = false; }); });
                    }
                }
            }
        }

        private void SetVideo()
        {
            // With no video URL, the images are shown instead and the video row is collapsed to
            // zero height.
            if (string.IsNullOrEmpty(viewModel.Model.VideoUrl))
            {
                viewModel.Model.DisplayImages = true;
                rowDefVideo.Height = new GridLength(0);
                return;
            }

            VideoPlayerContainer.IsVisible = true;
            var videoSource = new UriVideoSource();
            videoSource.Uri = viewModel.Model.VideoUrl;
            DependencyService.Get<IDeviceOrientationServiceLocator>().Service
                .OrientationChanged += Service_OrientationChanged;
            // The player is given the URI string taken from the UriVideoSource, not the source
            // object itself.
            VideoPlayer.Source = videoSource.Uri;
        }

        private void SfListViewComments_OnLoaded(object sender, ListViewLoadedEventArgs e)
        {
            if (commentId.HasValue)
            {
                // Posting to the main thread puts the scroll after the list has finished loading.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The comment's position in the snapshot of Comments is used as the row index.
                    // If the comment is not found, the result is -1 and no scroll happens.
                    var commentPosition = viewModel.SocialMediaViewModel.Comments.ToList().FindIndex(x => x.Id == commentId.Value);
                    
                    if (commentPosition > -1) ((SfListView)sender).LayoutManager.ScrollToRowIndex(commentPosition, true);
                    commentId = null;
                });
            }
        }

        private void ShowComments_Tapped(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            OpenMediaSocialPopup(1);

            isTapped = false;
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            switch (viewModel.Model.Type)
            {
                case NewsFeedType.Event:
                    // Event and survey items must carry EventId or SurveyId, since .Value is read
                    // directly.
                    await Navigation.PushModalAsync(new EventDetail(viewModel.Model.EventId.Value));
                    break;
                case NewsFeedType.Survey:
                    await Navigation.PushModalAsync(new SurveyDetailPage(viewModel.Model.SurveyId.Value));
                    break;
                case NewsFeedType.Content:
                    // Any pending mandatory content is shown first, in place of the requested
                    // content.
                    if (App.DranoLixApiClient.GetMandatoryContents().Data.Any())
                    {
                        await Navigation.PushModalAsync(new MandatoryContentPage());
                    }
                    else
                    {
                        ContentModel content = App.DranoLixApiClient.GetContentById(viewModel.Model.ContentId.Value).Data;
                        // The content's training id is used to find its parent category id, which
                        // is cast to CategoryEnum so FormationDetail can be opened in that
                        // category.
                        CategoryEnum category = (CategoryEnum)App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(content.TrainingId).Data;
                        await Navigation.PushModalAsync(new FormationDetail(viewModel.Model.ContentId.Value, category, false, null));
                    }
                    break;
                default:
                    break;
            }
        }

        private void VideoPlayer_OnEnded(object sender, EventArgs e)
        {
            // The video's full duration is logged in ticks when playback ends.
            viewModel.LogEndedVideo(VideoPlayer.Duration.Ticks);
        }

        private void VideoPlayer_OnError(object sender, VideoPlayerErrorEventArgs e)
        {
        }
    }
}
