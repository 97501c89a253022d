/*
 * Plain settings object for app-wide options: the user language, the last login values, a popup
 * version string and three flags. Only RememberLastUser has a default, true, so it is on until
 * something sets it false.
 */
namespace Pelberia.Mobile
{
    public class GlobalOptions
    {
        public string UserLanguage { get; set; }
        public string LastEmployeeCode { get; set; }
        public string LastUsername { get; set; }
        public string LastPassword { get; set; }
        public string PopupCurrentVersion { get; set; }
        public bool RememberLastUser { get; set; } = true;
        public bool DataWithPreview { get; set; }
        public bool HasAcceptLocationPrivacyPolicy { get; set; }
    }
}
