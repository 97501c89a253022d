/*
 * Drives the training content page. The constructor builds a ContentViewModel, wires its comment
 * and history commands, shows the quiz button, video player and document link only when the
 * content has them, and loads the comments view. The isTapped flag is shared by the back, history
 * and quiz handlers, so a second tap while a navigation is pending is ignored. Back navigation and
 * video end report playback ticks to the view model, a changed rating is saved through the API
 * client, and nested template classes hand the page to the templates that need it.
 */
using System;
using System.Linq;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Formations;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views
{
    public partial class FormationDetail : ContentPage
    {
        private readonly ContentViewModel viewModel;
        /// <summary>
        /// ScrollToComment clears this after one use, and from then on OnAppearing no longer opens
        /// the comments.
        /// </summary>
        private int? commentId;
        private bool mandatoryContent;
        private bool isTapped;

        public FormationDetail(int contentId, CategoryEnum category, bool mandatoryContent = false, int? commentId = null)
        {
            // Must run first, because the lines below use the named controls it sets up.
            InitializeComponent();

            this.commentId = commentId;
            viewModel = new ContentViewModel(contentId, category, mandatoryContent);
            viewModel.CommentListCommand = new Command(OpenComments);
            viewModel.HistoricCommand = new Command(OpenHistoric);
            BindingContext = viewModel;
            // A null ContentModel or a missing exam hides the quiz button.
            btnQuiz.IsVisible = viewModel.ContentModel?.Exam != null;
            this.mandatoryContent = mandatoryContent;
            // The player container is only shown and given a source when a non-empty video URL
            // exists; the null-conditional chain also covers a missing model or base.
            if (!string.IsNullOrEmpty(viewModel.ContentModel?.ContentBase?.VideoUrl))
            {
                VideoPlayerContainer.IsVisible = true;
                VideoPlayer.Source = viewModel.ContentModel.ContentBase.VideoUrl;
            }
            lblDocument.IsVisible = !string.IsNullOrEmpty(viewModel.ContentModel?.ContentBase?.DocumentUrl);

            // The comments template is given this page as its root before it loads its content.
            commentsView.Content = (View)new CommentsTabTemplate { root = this }.LoadDataTemplate();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Arriving with a comment id opens the comments popup at once, unless the content was
            // not found.
            if (commentId.HasValue && !viewModel.NotFound) OpenComments();
        }

        private async void Back_OnTapped(object sender, EventArgs e)
        {
            // A second tap while the modal pop is being awaited returns at once.
            if (isTapped) return;
            isTapped = true;
            // Playback position and duration are sent as ticks, and this step is skipped when the
            // content was not found.
            if (!viewModel.NotFound) viewModel.LogBackNavigation(VideoPlayer.Position.Ticks, VideoPlayer.Duration.Ticks);
            await Navigation.PopModalAsync();
            isTapped = false;
        }

        private void CloseComments_OnTapped(object sender, EventArgs e)
        {
            viewModel.IsFakePopupVisible = false;
        }

        private void OpenComments()
        {
            // Each call builds a fresh social media view model for this content and hooks comment
            // creation to a refresh of the comment count, before the popup is shown.
            viewModel.SocialMediaViewModel = new SocialMediaViewModel(CommentTypeEnum.Content, viewModel.ContentModel.Id, 0);
            viewModel.SocialMediaViewModel.OnCommentCreationSucceed += (sender, e) => viewModel.RefreshCommentCount();
            viewModel.IsFakePopupVisible = true;
        }

        private async void OpenHistoric()
        {
            if (isTapped) return;
            isTapped = true;
            // Opens the history page for this content's category and id, guarded by the same
            // isTapped flag as the other navigations.
            await Navigation.PushModalAsync(new UserContentHistoricPage(viewModel.CategoryEnum, viewModel.ContentModel.Id));
            isTapped = false;
        }

        private async void Quiz_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;
            // Un examen commencé et laissé sans abandon (application fermée) reprend à la première question sans réponse.
            var unfinished = App.DranoLixApiClient.CheckExamIsNotCompleteAfterCrash(viewModel.ContentModel.Id).Data;
            // A non-null result means an unfinished exam exists: a separate ContentViewModel is
            // built around it, and the exam page opens on that without logging a quiz click.
            if (unfinished != null)
            {
                await Navigation.PushModalAsync(new ExamPage(new ContentViewModel(viewModel.ContentModel.Id, viewModel.CategoryEnum, mandatoryContent, unfinished), unfinished));
                isTapped = false;
                return;
            }
            // Only a fresh attempt logs the quiz click, and its exam page shares this page's view
            // model.
            viewModel.LogQuizClicked();
            await Navigation.PushModalAsync(new ExamPage(viewModel));
            isTapped = false;
        }

        private void Rating_OnValueChanged(object sender, Syncfusion.SfRating.XForms.ValueEventArgs e)
        {
            // Missing content and unchanged values are skipped, so only a real change is stored
            // and saved.
            if (viewModel.NotFound || e.Value == viewModel.Rating) return;
            viewModel.Rating = e.Value;
            App.DranoLixApiClient.UpsertContentRating(viewModel.ContentModel.Id, e.Value);
        }

        private void VideoPlayer_OnEnded(object sender, EventArgs e)
        {
            // At the end of the video only the duration is sent, as ticks.
            viewModel.LogEndedVideo(VideoPlayer.Duration.Ticks);
        }

        private async void Document_OnTapped(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Browser.OpenAsync(new Uri(viewModel.ContentModel.ContentBase.DocumentUrl));
        }

        private void ScrollToComment(SfListView listView)
        {
            if (!commentId.HasValue) return;
            // The comments are copied to a list to find the target id; -1 means the comment was
            // not found and no scroll happens, but commentId is cleared either way, so later calls
            // do nothing.
            var index = viewModel.SocialMediaViewModel.Comments.ToList().FindIndex(x => x.Id == commentId.Value);
            if (index > -1) listView.LayoutManager.ScrollToRowIndex(index, true);
            commentId = null;
        }

        partial class UserRowTemplate
        {
            internal object[] parentValues;
        }

        partial class CommentsTabTemplate
        {
            internal FormationDetail root;
        }

        private sealed class CommentItemTemplate
        {
            internal FormationDetail root;

            /// <summary>
            /// Delegates to the page's comment template loader.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadCommentTemplate();
        }

        private sealed class SuggestedUserItemTemplate
        {
            internal FormationDetail root;

            /// <summary>
            /// The suggested user row receives the page as its only parent value.
            /// </summary>
            internal object LoadDataTemplate() => new UserRowTemplate { parentValues = new object[] { root } }.LoadDataTemplate();
        }
    }
}
