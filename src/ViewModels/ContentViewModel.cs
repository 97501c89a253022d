/*
 * Drives one content page and the user's progress record for it. The constructor loads the content
 * by id, parses its body and exam, and fetches the current user's rating and the comment count. It
 * then either resumes a given progress record or creates a new one and saves it at once. Later
 * calls report viewing and quiz events: each edits the same record and sends it through
 * UpsertUserContent. UpdateAnsweredQuestion and LeaveBeforeFinishing reset the record when the
 * server reports completion or a successful exit, and ContextId ties answers to one quiz attempt.
 */
using System;
using Xamarin.Forms;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using FFImageLoading.Helpers.Exif;
using FFImageLoading.Work;
using Pelberia.Mobile.ContentOptions;
using Xamarin.Essentials;
using Syncfusion.DataSource.Extensions;
using static Xamarin.Forms.AbsoluteLayout;
using System.Dynamic;
using Matcha.BackgroundService;
using Pelberia.Mobile.Views;

namespace Pelberia.Mobile.ViewModels
{
    public class ContentViewModel : BaseViewModel
    {
        /// <summary>
        /// Sent with every answered question and fixed once in the constructor.
        /// </summary>
        private readonly bool isMandatoryContent;
        /// <summary>
        /// Progress record for this user and content. Every logging method changes it and then
        /// upserts it, and it stays null when the content is not found.
        /// </summary>
        private readonly UserContentModel userContent;
        private bool activityIndicatorPopupIsRunning;
        private string charactersLeft;
        private int commentCount;
        private ContentModel contentModel;
        private bool isFakePopupVisible;
        private double rating;
        private bool sendMessageEnabled;
        private SocialMediaViewModel socialMediaViewModel;

        public ContentViewModel(int contentId, CategoryEnum categoryEnum, bool mandatoryContent,
            UserContentModel userContentModel = null)
        {
            isMandatoryContent = mandatoryContent;
            CategoryEnum = categoryEnum;
            contentModel = App.DranoLixApiClient.GetContentById(contentId).Data;

            // When the API returns no content, the constructor stops here, so Rating, CommentCount
            // and the progress record stay unset; callers check NotFound before using the rest of
            // the class.
            NotFound = ContentModel == null;
            if (NotFound)
            {
                return;
            }

            // ContentBase is parsed from ContentRaw only when the API left it null, while Exam is
            // always rebuilt from ExamRaw, or set to null when there is none.
            ContentModel.ContentBase ??= ContentModel.GetContentBase(ContentModel.ContentRaw);
            ContentModel.Exam = ContentModel.ExamRaw != null ? ContentModel.GetExam(ContentModel.ExamRaw) : null;
            Rating = App.DranoLixApiClient.GetContentRating(ContentModel.Id, App.CurrentUser.Username).Data;
            RefreshCommentCount();

            // With no record to resume, a fresh one is reset, bound to this content and the
            // current user, and saved right away, before any event is logged.
            if (userContentModel == null)
            {
                userContent = new UserContentModel();
                userContent.ResetUserContent();
                userContent.ContentId = ContentModel.Id;
                userContent.UserId = App.CurrentUser.Id;
                UpsertUserContent();
            }
            else
            {
                userContent = userContentModel;
            }
        }

        public bool ActivityIndicatorPopupIsRunning
        {
            get => activityIndicatorPopupIsRunning;
            set
            {
                activityIndicatorPopupIsRunning = value;
                NotifyPropertyChanged("ActivityIndicatorPopupIsRunning");
            }
        }

        public CategoryEnum CategoryEnum { get; set; }

        public string CharactersLeft
        {
            get => charactersLeft;
            set
            {
                charactersLeft = value;
                NotifyPropertyChanged("CharactersLeft");
            }
        }
        public int CommentCount
        {
            get => commentCount;
            set
            {
                commentCount = value;
                NotifyPropertyChanged("CommentCount");
            }
        }
        public Command CommentListCommand { get; set; }

        public ContentModel ContentModel
        {
            get => contentModel;
            set
            {
                contentModel = value;
                NotifyPropertyChanged("ContentModel");
            }
        }

        public Command HistoricCommand { get; set; }

        public bool IsFakePopupVisible
        {
            get => isFakePopupVisible;
            set
            {
                isFakePopupVisible = value;
                NotifyPropertyChanged("IsFakePopupVisible");
            }
        }

        public string Logo => LogoHelper.GetLogoFromCategory(CategoryEnum);
        public bool NotFound { get; set; }
        public double Rating
        {
            get => rating;
            set
            {
                rating = value;
                NotifyPropertyChanged("Rating");
            }
        }
        public bool SendMessageEnabled
        {
            get => sendMessageEnabled;
            set
            {
                sendMessageEnabled = value;
                NotifyPropertyChanged("SendMessageEnabled");
            }
        }
        public SocialMediaViewModel SocialMediaViewModel
        {
            get => socialMediaViewModel; set
            {
                socialMediaViewModel = value;
                NotifyPropertyChanged("SocialMediaViewModel");
            }
        }
        public bool TestComplete => userContent.TestComplete;

        /// <summary>
        /// Asks the server to end the attempt identified by ContextId. Only when the server answers
        /// true is the local record reset and true returned.
        /// </summary>
        public bool LeaveBeforeFinishing()
        {
            var result = App.DranoLixApiClient.LeaveBeforeFinishing(ContentModel.Id, userContent.ContextId);
            if (result.Data)
            {
                userContent.ResetUserContent();
                return true;
            }
            return false;
        }

        public void RefreshCommentCount()
        {
            CommentCount = App.DranoLixApiClient.GetContentCommentsCount(ContentModel.Id).Data;
        }

        /// <summary>
        /// Sends one answer for the current attempt with the question number, its success, the
        /// question group and the mandatory flag. When the call succeeds and the server says the
        /// exam is complete, the local record is reset; the whole result is returned either way.
        /// </summary>
        public ResultData<UpdateAnsweredQuestionResponseModel> UpdateAnsweredQuestion(int questionNumber,
                            bool questionSuccess, ExamQuestionGroupModel examQuestionGroup)
        {

            var result = App.DranoLixApiClient.UpdateAnsweredQuestion(ContentModel.Id, userContent.ContextId,
                                questionNumber, questionSuccess, isMandatoryContent,
                                examQuestionGroup);

            if (result.Result == Result.Success && result.Data.IsComplete)
            {
                userContent.ResetUserContent();
            }
            return result;
        }

        /// <summary>
        /// Saves the playback position and total length on leaving, but only while QuizClicked is
        /// false; once the quiz has been opened, navigation leaves the record untouched.
        /// </summary>
        internal void LogBackNavigation(long currentTicks, long totalTicks)
        {
            if (!userContent.QuizClicked)
            {
                userContent.ContentPosition = currentTicks;
                userContent.TotalContent = totalTicks;
                UpsertUserContent();
            }
        }

        /// <summary>
        /// Marks the video as watched to the end: position and total both get the final tick count,
        /// and CompletedView is set.
        /// </summary>
        internal void LogEndedVideo(long ticks)
        {
            userContent.ContentPosition = ticks;
            userContent.TotalContent = ticks;
            userContent.CompletedView = true;
            UpsertUserContent();
        }

        /// <summary>
        /// A first click only sets QuizClicked. A repeat click starts a new attempt: it generates a
        /// new ContextId and clears the previous test outcome, result, points and sequence before
        /// the record is saved.
        /// </summary>
        internal void LogQuizClicked()
        {
            if (userContent.QuizClicked)
            {
                userContent.ContextId = Guid.NewGuid();
                userContent.TestComplete = false;
                userContent.TestSuccess = false;
                userContent.Result = null;
                userContent.Points = null;
                userContent.Sequence = null;
            }
            userContent.QuizClicked = true;
            UpsertUserContent();
        }

        private void UpsertUserContent()
        {
            App.DranoLixApiClient.UpsertUserContent(userContent);
        }
    }
}
