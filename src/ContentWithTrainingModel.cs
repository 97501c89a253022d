/*
 * Links a content item to a training by id, with a display name and a logo path.
 */
namespace Pelberia.Mobile
{
    public class ContentWithTrainingModel
    {
        public int Id { get; set; }
        public int TrainingId { get; set; }
        public string ContentName { get; set; }
        public string LogoPath { get; set; }
    }
}
