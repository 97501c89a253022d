/*
 * An entry in the notification center: creation time, text, a seen flag, its type and the raw
 * notification payload as a string.
 */
using System;

namespace Pelberia.Mobile.Models.NotificationCenter
{
    public class NotificationCenterModel
    {
        public DateTime CreatedOn { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public bool IsView { get; set; }
        public string NotificationRaw { get; set; }
        public NotificationCenterEnum Type { get; set; }
    }
}
