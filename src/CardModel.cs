/*
 * Card with front and back images whose issue and expiration dates are stored as integer date keys
 * and converted to DateTime through DateTimeHelper on each read. ToEntity turns the card into a
 * CardEntity for the current user, clears OCR results and fills in some missing expiry dates.
 */
using System;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile
{
    public class CardModel
    {
        public byte[] BackCardImage { get; set; }
        public CardTypeEnum CardType { get; set; }
        public int DayCountWarning { get; set; }
        /// <summary>
        /// Null when no key is set; otherwise the key is converted again on every read, so the
        /// value always follows ExpirationDateKey.
        /// </summary>
        public DateTime? ExpirationDate => ExpirationDateKey.HasValue ? DateTimeHelper.ConvertFromDateKey(ExpirationDateKey.Value) : (DateTime?) null;
        public int? ExpirationDateKey { get; set; }
        public byte[] FrontCardImage { get; set; }
        public DateTime? IssueDate => IssueDateKey.HasValue ? DateTimeHelper.ConvertFromDateKey(IssueDateKey.Value) : (DateTime?) null;
        public int? IssueDateKey { get; set; }
        public string RejectReason { get; set; }
        public CardStatusEnum Status { get; set; }

        /// <summary>
        /// Resets OCR text, OCR date keys and reject reason, and marks the entity NotApprove. When
        /// no expiration is set but an issue date is, it fills the expiration from the issue date:
        /// three years for WAH and one year for SIMDUT_WHMIS_ON. That computed key is also written
        /// back to this model's ExpirationDateKey. Other card types keep their key as it is,
        /// including null. App.CurrentUser must be set.
        /// </summary>
        public CardEntity ToEntity()
        {
            var cardEntity = new CardEntity();
            cardEntity.OcrBackText = string.Empty;
            cardEntity.OcrFrontText = string.Empty;
            cardEntity.OcrExpirationDateKey = null;
            cardEntity.OcrIssueDateKey = null;
            cardEntity.RejectReason = string.Empty;
            cardEntity.Status = CardStatusEnum.NotApprove;
            cardEntity.IssueDateKey = IssueDateKey;
            switch (CardType)
            {
                case CardTypeEnum.WAH:
                    if (!ExpirationDate.HasValue)
                    {
                        if (IssueDate.HasValue)
                        {
                            ExpirationDateKey = DateTimeHelper.ConvertToDateKey(IssueDate.Value.AddYears(3));
                        }
                    }
                    break;

                case CardTypeEnum.SIMDUT_WHMIS_ON:
                    if (!ExpirationDate.HasValue)
                    {
                        if (IssueDate.HasValue)
                        {
                            ExpirationDateKey = DateTimeHelper.ConvertToDateKey(IssueDate.Value.AddYears(1));
                        }
                    }
                    break;
            }

            cardEntity.ExpirationDateKey = ExpirationDateKey;
            cardEntity.CardType = CardType;
            cardEntity.Username = App.CurrentUser.Username;
            return cardEntity;
        }
    }
}
