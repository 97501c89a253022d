/*
 * User names, a language id and a generation time for a QR code.
 */
using System;

namespace Pelberia.Mobile
{
    public class QrCodeInfoModel
    {
        public string FirstName { get; set; }
        public DateTime GeneratedOn { get; set; }
        public int LanguageId { get; set; }
        public string LastName { get; set; }
        public string Username { get; set; }
    }
}
