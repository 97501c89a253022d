/*
 * Exposes popup state for a text entry with a character limit: a busy indicator flag, whether the
 * send button is enabled, the text showing how many characters are left, and a fixed maximum of
 * 500. No logic here updates these values; other code sets them, and each setter raises a change
 * notification.
 */
namespace Pelberia.Mobile
{
    public class QuestionCommentViewModel : ViewModels.BaseViewModel
    {
        const int MAX_CHARACTERS = 500;
        private bool activityIndicatorPopupIsRunning;
        private bool btnSendLogErrorEnable;
        private string popupCharactersLeft;

        public bool ActivityIndicatorPopupIsRunning
        {
            get
            {
                return activityIndicatorPopupIsRunning;
            }
            set
            {
                activityIndicatorPopupIsRunning = value;

                NotifyPropertyChanged(nameof(ActivityIndicatorPopupIsRunning));
            }
        }
        public bool BtnSendLogErrorEnable
        {
            get
            {
                return btnSendLogErrorEnable;
            }
            set
            {
                btnSendLogErrorEnable = value;

                NotifyPropertyChanged(nameof(BtnSendLogErrorEnable));
            }
        }

        /// <summary>
        /// Exposes the constant as an instance property, so bindings can read the limit.
        /// </summary>
        public int MaxCharacters
        {
            get
            {
                return MAX_CHARACTERS;
            }
        }
        /// <summary>
        /// Kept as a string, so the caller formats the remaining count before assigning it.
        /// </summary>
        public string PopupCharactersLeft
        {
            get
            {
                return popupCharactersLeft;
            }
            set
            {
                popupCharactersLeft = value;

                NotifyPropertyChanged(nameof(PopupCharactersLeft));
            }
        }
    }
}
