/*
 * Drives the detail page of one news-feed item. The constructor records the user's visit through
 * the API client, copies the like state from the passed model, and loads birthday data for
 * anniversary items. When the item has a video, it also creates a tracking record that
 * LogBackNavigation and LogEndedVideo later update with playback positions. A null model sets
 * NotFound and stops construction, leaving all other state at its defaults. The remaining comment,
 * popup and social-media properties are only stored and notified here.
 */
using System;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Views;
using System.ComponentModel.Design;
using Xamarin.Essentials;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile.ViewModels
{
    public class NewsFeedViewDetailModel : BaseViewModel
    {
        /// <summary>
        /// Created only in the constructor and only for items with a VideoUrl; it holds the
        /// playback position and length that each upsert sends.
        /// </summary>
        private readonly UserNewsFeedVideoLocalizedModel userNewsFeedVideoLocalized;

        private int commentCount;

        private SocialMediaViewModel commentListViewModel;

        private string currentComment;

        private bool isFakePopupVisible;

        private int likeCount;

        private bool liked;

        private bool mediaSocialPopupIsOpen;

        private NewsFeedInformationModel model;

        private bool showComments;

        private SocialMediaViewModel socialMediaViewModel;

        public NewsFeedViewDetailModel(NewsFeedInformationModel model)
        {
            Model = model;
            // Checked before anything reads the model, so the early return also skips the visit
            // record and every API call below.
            NotFound = Model == null;
            if (NotFound)
            {
                return;
            }
           
            LikeCount = model.LikeCount;
            Liked = model.Liked;
            // Sends the current username and the item Id, so a visit is recorded each time a
            // detail view model is built; the API result is not read.
            CreateUserNewsFeed();
            if (model.Type == NewsFeedType.Anniversary)
            {
                IsAnniversaryType = true;
                // Birthdays are looked up by the item's release date, and IsAnniversaryType is set
                // only for this type.
                UsersBirthday = App.DranoLixApiClient.GetUsersBirthday(model.ReleaseDate).Data;
            }

            if (!string.IsNullOrEmpty(Model.VideoUrl))
            {
                // A new Guid per construction gives each detail view model instance its own
                // context id, and the record is sent at position 0 right away.
                userNewsFeedVideoLocalized = new UserNewsFeedVideoLocalizedModel
                {
                    NewsFeedId = Model.Id,
                    ContentPosition = 0,
                    Username = App.CurrentUser.Username,
                    TotalContent = 0,
                    ContextId = Guid.NewGuid()
                };
                UpsertUserNewsFeedVideoLocalized();
            }
            CommentCount = this.model.CommentCount;
        }

        #region properties
        public int CommentCount
        {
            get => commentCount;
            set
            {
                commentCount = value;
                NotifyPropertyChanged(nameof(CommentCount));
            }
        }

        public SocialMediaViewModel CommentListViewModel
        {
            get => commentListViewModel;
            set
            {
                commentListViewModel = value;
                NotifyPropertyChanged(nameof(CommentListViewModel));
            }
        }

        public string CurrentComment
        {
            get => currentComment;
            set
            {
                currentComment = value;
                NotifyPropertyChanged(nameof(CurrentComment));
            }
        }

        public bool IsAnniversaryType { get; set; }

        public bool IsFakePopupVisible
        {
            get => isFakePopupVisible;
            set
            {
                isFakePopupVisible = value;
                NotifyPropertyChanged(nameof(IsFakePopupVisible));
            }
        }

        public int LikeCount
        {
            get => likeCount;
            set
            {
                likeCount = value;
                NotifyPropertyChanged(nameof(LikeCount));
            }
        }

        public bool Liked
        {
            get => liked;
            set
            {
                liked = value;
                NotifyPropertyChanged(nameof(Liked));
            }
        }

        public bool MediaSocialPopupIsOpen
        {
            get => mediaSocialPopupIsOpen;
            set
            {
                mediaSocialPopupIsOpen = value;
                NotifyPropertyChanged(nameof(MediaSocialPopupIsOpen));
            }
        }

        public NewsFeedInformationModel Model
        {
            get => model;
            set
            {
                model = value;
                NotifyPropertyChanged(nameof(Model));
            }
        }

        public bool NotFound { get; set; }

        public bool ShowComments
        {
            get => showComments;
            set
            {
                showComments = value;
                NotifyPropertyChanged(nameof(ShowComments));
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
        /// Maps the item type to a localized title from the resources; a null model and any type
        /// not listed give an empty string. Being computed, it raises no notification of its own
        /// when Model changes.
        /// </summary>
        public string TitlePage
        {
            get
            {
                if (Model == null)
                {
                    return string.Empty;
                }
                switch (Model.Type)
                {
                    case NewsFeedType.Hiring:
                        return Properties.Resources.HiringTitle;
                    case NewsFeedType.Nomination:
                        return Properties.Resources.NominationTitle;
                    case NewsFeedType.NewProject:
                        return Properties.Resources.NewProjectTitle;
                    case NewsFeedType.Birth:
                        return Properties.Resources.NewbornTitle;
                    case NewsFeedType.Custom:
                        return Properties.Resources.CustomTitle;
                    case NewsFeedType.Menu:
                        return Properties.Resources.MenuTitle;
                    case NewsFeedType.Anniversary:
                        return Properties.Resources.AnniversarayTitle;
                    default:
                        return string.Empty;
                }
            }
        }

        public BirthdayModel[] UsersBirthday { get; set; }
        #endregion
        /// <summary>
        /// Requires the video record, so it applies only to items built with a VideoUrl. When the
        /// stored position already equals the total, as after LogEndedVideo, nothing is sent;
        /// otherwise the current position and total are stored and upserted. Example: after an
        /// ended log at 500, a back navigation with total 500 is skipped, while one at 200 of 500
        /// saves 200.
        /// </summary>
        internal void LogBackNavigation(long currentTicks, long totalTicks)
        {
            if (userNewsFeedVideoLocalized.ContentPosition != totalTicks)
            {
                userNewsFeedVideoLocalized.ContentPosition = currentTicks;
                userNewsFeedVideoLocalized.TotalContent = totalTicks;
                UpsertUserNewsFeedVideoLocalized();
            }
        }

        /// <summary>
        /// Sets position and total to the same value, which marks the video as played to its end
        /// and makes a following LogBackNavigation with that total do nothing.
        /// </summary>
        internal void LogEndedVideo(long ticks)
        {
            userNewsFeedVideoLocalized.ContentPosition = ticks;
            userNewsFeedVideoLocalized.TotalContent = ticks;
            UpsertUserNewsFeedVideoLocalized();
        }

        #region methods
        private void CreateUserNewsFeed()
        {
            var apiResult = App.DranoLixApiClient.CreateUserNewsFeed(new UserNewsFeedModel
            {
                Username = App.CurrentUser.Username,
                NewsFeedId = Model.Id
            });
        }

        private void UpsertUserNewsFeedVideoLocalized()
        {
            // Sends the record's current values; the returned result is not read.
            var apiResult = App.DranoLixApiClient.UpsertUserNewsFeedVideoLocalized(userNewsFeedVideoLocalized);
        }
        #endregion methods
    }
}
