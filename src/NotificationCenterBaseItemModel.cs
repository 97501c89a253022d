/*
 * Base notification item: an id and titles under the En, Es and Fr suffixes.
 */
namespace Pelberia.Mobile
{
    public class NotificationCenterBaseItemModel
    {
        public int Id { get; set; }
        public string TitleEn { get; set; }
        public string TitleEs { get; set; }
        public string TitleFr { get; set; }
    }
}
