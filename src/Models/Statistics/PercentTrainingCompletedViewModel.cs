/*
 * Completion percent for one content item within a named training.
 */
namespace Pelberia.Mobile.Models.Statistics
{
    public class PercentTrainingCompletedViewModel
    {
        public string ContentName { get; set; }
        public int Id { get; set; }
        public int Percent { get; set; }
        public string TrainingName { get; set; }
    }

}
