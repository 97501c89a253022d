/*
 * Notification item for a pay period, with its date key and PeriodModel.
 */
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile
{
    public class NotificationCenterPaystubItemModel : NotificationCenterBaseItemModel
    {
        public int DateKey { get; set; }
        public PeriodModel Period { get; set; }
    }
}
