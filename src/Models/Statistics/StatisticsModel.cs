/*
 * Aggregate statistics: percent of employees linked, per-training completion percents, and point
 * totals with their cash value.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile.Models.Statistics
{
    public class StatisticsModel
    {
        public int PercentEmployeesLinked { get; set; }
        public List<PercentTrainingCompletedViewModel> PercentTrainingsCompletedViewList { get; set; }
        public TotalPointsModel TotalPointsModel { get; set; }
    }

}
