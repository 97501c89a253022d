/*
 * Card record built by CardModel.ToEntity. It holds type, status, reject reason and username, plus
 * issue and expiration date keys next to their OCR-read counterparts and OCR text.
 */
namespace Pelberia.Mobile
{
    public class CardEntity
    {
        public CardTypeEnum CardType { get; set; }
        public int? ExpirationDateKey { get; set; }
        public int? IssueDateKey { get; set; }
        public string OcrBackText { get; set; }
        public int? OcrExpirationDateKey { get; set; }
        public string OcrFrontText { get; set; }
        public int? OcrIssueDateKey { get; set; }
        public string RejectReason { get; set; }
        public CardStatusEnum Status { get; set; }
        public string Username { get; set; }
    }
}
