/*
 * Notification item that carries a single date key.
 */
namespace Pelberia.Mobile
{
    public class NotificationCenterAvailabilitySaturdayItemModel : NotificationCenterBaseItemModel
    {
        public int DateKey { get; set; }
    }
}
