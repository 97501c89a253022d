/*
 * Notification item for a dispatch number on a date key.
 */
namespace Pelberia.Mobile
{
    public class NotificationCenterAssignationItemModel : NotificationCenterBaseItemModel
    {
        public string DispatchNumber { get; set; }
        public int DateKey { get; set; }
    }
}
