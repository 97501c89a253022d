/*
 * Content notification item that adds a category, a training id and the training title under the
 * En, Es and Fr suffixes.
 */
namespace Pelberia.Mobile
{
    public class NotificationCenterContentItemModel : NotificationCenterBaseItemModel
    {
        public CategoryEnum CategoryEnum { get; set; }
        public int TrainingId { get; set; }
        public string TrainingTitleEn { get; set; }
        public string TrainingTitleEs { get; set; }
        public string TrainingTitleFr { get; set; }
    }
}
