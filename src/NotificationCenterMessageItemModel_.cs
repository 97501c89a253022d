/*
 * Notification item carrying a message subject and body.
 */
namespace Pelberia.Mobile
{
    public class NotificationCenterMessageItemModel : NotificationCenterBaseItemModel
    {
        public string Message { get; set; }
        public string Subject { get; set; }
    }
}
