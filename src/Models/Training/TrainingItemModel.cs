/*
 * A training paired with its completion percent.
 */
namespace Pelberia.Mobile.Models.Training
{
    public class TrainingItemModel
    {
        public TrainingModel Training { get; set; }
        public int Percent { get; set; }
    }


}
