/*
 * Drives the display of one card type. The constructor decides from the type whether a back side
 * and an expiration date are shown. ItemSourceRefresh loads the card from the App's API client and
 * turns it into bindable images, dates and status flags. Every refresh first clears the status
 * flags, then sets exactly one of IsExpired, WillExpireSoon, IsUpToDate or ExpirationNotFound when
 * the type shows expiration dates, and none of them otherwise.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using System;
using System.IO;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class CardViewModel : BaseViewModel
    {
        public CardViewModel(CardTypeEnum cardType)
        {
            CardType = cardType;
            // Three types have fixed layouts, and any other type falls to the default, which shows
            // the back side but no expiration date. Only WAH shows both a back side and an
            // expiration date, SIMDUT_WHMIS_ON shows only the date, and WHASA4 shows neither.
            switch (cardType)
            {
                case CardTypeEnum.SIMDUT_WHMIS_ON:
                    ShowBackCard = false;
                    ShowExpirationDate = true;
                    break;
                case CardTypeEnum.WAH:
                    ShowBackCard = true;
                    ShowExpirationDate = true;
                    break;
                case CardTypeEnum.WHASA4:
                    ShowBackCard = false;
                    ShowExpirationDate = false;
                    break;
                default:
                    ShowBackCard = true;
                    ShowExpirationDate = false;
                    break;
            }
        }

        public ImageSource BackPictureCard
        {
            get => backPictureCard;
            set
            {
                backPictureCard = value;
                NotifyPropertyChanged(nameof(BackPictureCard));
            }
        }
        public CardTypeEnum CardType { get; set; }

        public bool EditMode
        {
            get => editMode;
            set
            {
                editMode = value;
                NotifyPropertyChanged(nameof(EditMode));
            }
        }

        public DateTime? ExpirationDate
        {
            get => expirationDate;
            set
            {
                expirationDate = value;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }
        public bool ExpirationNotFound
        {
            get => expirationNotFound;
            set
            {
                expirationNotFound = value;
                NotifyPropertyChanged(nameof(ExpirationNotFound));
            }
        }
        public ImageSource FrontPictureCard
        {
            get => frontPictureCard;
            set
            {
                frontPictureCard = value;
                NotifyPropertyChanged(nameof(FrontPictureCard));
            }
        }

        public bool HasBackPicture
        {
            get => hasBackPicture;
            set
            {
                hasBackPicture = value;
                NotifyPropertyChanged(nameof(HasBackPicture));
            }
        }

        public bool HasFrontPicture
        {
            get => hasFrontPicture;
            set
            {
                hasFrontPicture = value;
                NotifyPropertyChanged(nameof(HasFrontPicture));
            }
        }

        public bool IsExpired
        {
            get => isExpired;
            set
            {
                isExpired = value;
                NotifyPropertyChanged(nameof(IsExpired));
            }
        }

        public bool IsReject
        {
            get => isReject;
            set
            {
                isReject = value;
                NotifyPropertyChanged(nameof(IsReject));
            }
        }

        public DateTime? IssueDate
        {
            get => issueDate;
            set
            {
                issueDate = value;
                NotifyPropertyChanged(nameof(IssueDate));
            }
        }

        public bool IssueDateNotFound
        {
            get => issueDateNotFound;
            set
            {
                issueDateNotFound = value;
                NotifyPropertyChanged(nameof(IssueDateNotFound));
            }
        }

        public bool IsUpToDate
        {
            get => isUpToDate;
            set
            {
                isUpToDate = value;
                NotifyPropertyChanged(nameof(IsUpToDate));
            }
        }

        public CardModel Model
        {
            get => model;
            set
            {
                model = value;
                NotifyPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Both are fixed by the constructor for the card type; ItemSourceRefresh reads
        /// ShowExpirationDate to decide whether the expiry status is computed at all.
        /// </summary>
        public bool ShowBackCard { get; set; }

        public bool ShowExpirationDate { get; set; }

        public bool WillExpireSoon
        {
            get => willExpireSoon;
            set
            {
                willExpireSoon = value;
                NotifyPropertyChanged(nameof(WillExpireSoon));
            }
        }

        /// <summary>
        /// Resets the status flags first, so a second refresh cannot leave a flag from the previous
        /// state set alongside a new one. IssueDate and ExpirationDate are not part of that reset
        /// and keep their earlier values when the new data lacks the matching key.
        /// </summary>
        public void ItemSourceRefresh()
        {
            ResetValues();
            Model = App.DranoLixApiClient.GetCardInfo(CardType).Data;
            // Stamps the requested type onto the returned model, so later users of Model see the
            // type it was loaded for.
            Model.CardType = CardType;
            if(Model.Status == CardStatusEnum.Reject)
            {
                IsReject = true;
            }
            // An image counts as present only if its byte array is non-null and non-empty.
            // Otherwise the source is cleared and the Has flag is set false, so the view does not
            // keep a previous picture.
            if (Model.BackCardImage != null && Model.BackCardImage.Length > 0)
            {
                // FromStream takes a factory, so each load opens a fresh MemoryStream over the
                // same bytes instead of reusing a stream that has already been read.
                BackPictureCard = ImageSource.FromStream(() => new MemoryStream(Model.BackCardImage));
                HasBackPicture = true;
            }
            else
            {
                BackPictureCard = null;
                HasBackPicture = false;
            }

            if (Model.FrontCardImage != null && Model.FrontCardImage.Length > 0)
            {
                FrontPictureCard = ImageSource.FromStream(() => new MemoryStream(Model.FrontCardImage));
                HasFrontPicture = true;
            }
            else
            {
                FrontPictureCard = null;
                HasFrontPicture = false;
            }

            // Date keys become DateTime values through the ConvertFromDateKey extension; a missing
            // issue key only raises IssueDateNotFound.
            if (Model.IssueDateKey.HasValue)
                IssueDate = Model.IssueDateKey.Value.ConvertFromDateKey();
            else
                IssueDateNotFound = true;

            // Expiry status is worked out only for types that show an expiration date. For the
            // others, all four expiry flags stay false after the reset.
            if (ShowExpirationDate)
                if (Model.ExpirationDateKey.HasValue)
                {
                    ExpirationDate = Model.ExpirationDateKey.Value.ConvertFromDateKey();
                    // Days between the expiry date and today's UTC date. With DayCountWarning 30,
                    // expiring in 45 days sets IsUpToDate, in 10 days or today (0) sets
                    // WillExpireSoon, and yesterday (-1) sets IsExpired.
                    var difference = (Model.ExpirationDateKey.Value.ConvertFromDateKey() - DateTime.UtcNow.Date).TotalDays;
                    if (difference < 0)
                    {
                        IsExpired = true;
                    }
                    else if(difference <= Model.DayCountWarning)
                    {
                        WillExpireSoon = true;
                    }
                    else
                    {
                        IsUpToDate = true;
                    }
                }
                else
                {
                    // Always true here, since this branch sits inside the ShowExpirationDate
                    // check.
                    ExpirationNotFound = ShowExpirationDate;
                }
        }
        private Xamarin.Forms.ImageSource backPictureCard;

        private bool editMode;

        private DateTime? expirationDate;

        private bool expirationNotFound;

        private Xamarin.Forms.ImageSource frontPictureCard;

        private bool hasBackPicture;

        private bool hasFrontPicture;

        private bool isExpired;

        private bool isReject;

        private DateTime? issueDate;

        private bool issueDateNotFound;

        private bool isUpToDate;

        private CardModel model;

        private bool willExpireSoon;

        /// <summary>
        /// Clears only the six status flags. Images and Model are overwritten by ItemSourceRefresh
        /// itself, while the two dates are not touched here.
        /// </summary>
        private void ResetValues()
        {
            IsExpired = false;
            WillExpireSoon = false;
            IsUpToDate = false;
            ExpirationNotFound = false;
            IsReject = false;
            IssueDateNotFound = false;
        }
    }
}
