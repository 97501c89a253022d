/*
 * Bindable news feed entry. Interaction state such as likes, comments, detail visibility and
 * birthdays raises change notifications, while image layout values and the release date text are
 * computed on read. DisplayImages drives two derived flags, DisplayMultipleImages and
 * DisplaySingleImage. Their setters ignore the value and only raise notifications, so that
 * bindings read the flags again.
 */
using System;
using System.Collections.Generic;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class NewsFeedInformationModel : BaseModel
    {
        private bool alreadyViewDetail;
        private int commentCount;
        private bool displayImages;
        private bool isAnniversaryType;
        private bool isDetailVisible;
        private int likeCount;
        private bool liked;
        private BirthdayModel[] usersBirthday;

        public bool AlreadyViewDetail
        {
            get => alreadyViewDetail;
            set
            {
                alreadyViewDetail = value;
                NotifyPropertyChanged();
            }
        }

        public int CommentCount
        {
            get => commentCount;
            set
            {
                commentCount = value;
                NotifyPropertyChanged();
            }
        }

        public int? ContentId { get; set; }

        public bool DisplayImages
        {
            get => displayImages;
            set
            {
                displayImages = value;
                // These self-assignments call each derived setter, which only raises
                // PropertyChanged. Without them, views bound to the two flags would keep the
                // values computed before DisplayImages changed.
                DisplayMultipleImages = DisplayMultipleImages;
                DisplaySingleImage = DisplaySingleImage;
                NotifyPropertyChanged();
            }
        }

        public bool DisplayMultipleImages
        {
            // True only when images are displayed and the entry does not count as single-image.
            get => DisplayImages && HasMultipleImages;
            // Ignores the assigned value and only signals that the getter's result may have
            // changed.
            set => NotifyPropertyChanged();
        }

        public bool DisplaySingleImage
        {
            get => DisplayImages && HasSingleImage;
            set => NotifyPropertyChanged();
        }

        public int? EventId { get; set; }
        public bool HasMultipleImages => !HasSingleImage;
        /// <summary>
        /// A null list or exactly one URL counts as single; an empty list counts as multiple, as do
        /// two or more URLs.
        /// </summary>
        public bool HasSingleImage => ImageUrls == null || ImageUrls.Count == 1;
        public int Id { get; set; }
        /// <summary>
        /// Scales the current main page width by ImageRatio on every read, e.g. width 360 and ratio
        /// 0.75 give 270. Application.Current.MainPage must exist.
        /// </summary>
        public double ImageLayoutHeight => Xamarin.Forms.Application.Current.MainPage.Width * ImageRatio;
        public double ImageRatio { get; set; }
        public string ImageUrl { get; set; }
        public List<string> ImageUrls { get; set; }
        public bool IsActive { get; set; }

        public bool IsAnniversaryType
        {
            get => isAnniversaryType;
            set
            {
                isAnniversaryType = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsDetailVisible
        {
            get => isDetailVisible;
            set
            {
                isDetailVisible = value;
                NotifyPropertyChanged();
            }
        }

        public int LikeCount
        {
            get => likeCount;
            set
            {
                likeCount = value;
                NotifyPropertyChanged();
            }
        }

        public bool Liked
        {
            get => liked;
            set
            {
                liked = value;
                NotifyPropertyChanged();
            }
        }

        public NewsFeedPriority Priority { get; set; }
        public DateTime ReleaseDate { get; set; }
        /// <summary>
        /// Formatted by DisplayDateTimeHelper.GetNewsFeedFormatted on every read.
        /// </summary>
        public string ReleaseDateFormatted => DisplayDateTimeHelper.GetNewsFeedFormatted(ReleaseDate);
        public int? SurveyId { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public int? TrainingId { get; set; }
        public NewsFeedType Type { get; set; }

        public BirthdayModel[] UsersBirthday
        {
            get => usersBirthday;
            set
            {
                usersBirthday = value;
                NotifyPropertyChanged();
            }
        }

        public string VideoUrl { get; set; }
        public int ViewCount { get; set; }

        public NewsFeedInformationModel()
        {
        }
    }
}
