using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.ViewModels
{
    /// <summary>
    /// Represent the multiple choice list to select new password type sending
    /// </summary>
    public class NewPasswordSendingTypeModel
    {
        /// <summary>
        /// Raises no change notification, so later edits are not pushed to a bound view.
        /// </summary>
        public bool IsChecked { get; set; }

        public string Label { get; set; }
        public SendNewPasswordEnum SendingType { get; set; }
    }
}
