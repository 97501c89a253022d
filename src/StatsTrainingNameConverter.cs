/*
 * Reuses TrainingNameConverter unchanged under a separate type name.
 */
namespace Pelberia.Mobile
{
    public class StatsTrainingNameConverter : TrainingNameConverter
    {
    }
}
