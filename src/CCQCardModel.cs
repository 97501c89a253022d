/*
 * Card data for display: image bytes, a warning day count, an optional expiration and a status.
 */
using System;

namespace Pelberia.Mobile
{
    public class CCQCardModel
    {
        public byte[] CCQCardImage { get; set; }
        public int DayCountWarning { get; set; }
        public DateTime? ExpirationCCQCard { get; set; } = null;
        public CardStatusEnum Status { get; set; }
    }
}
