/*
 * Card record that pairs a user's expiration date with an optional OCR-read expiration and OCR
 * text.
 */
using System;

namespace Pelberia.Mobile
{
    public class CCQCardEntity
    {
        public DateTime ExpirationCCQCard { get; set; }
        public DateTime? OCRExpirationCCQCard { get; set; }
        public string OCRText { get; set; }
        public string Username { get; set; }
    }
}
