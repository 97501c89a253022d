/*
 * Gathers three statistics from the App's API client into a new StatisticsModel on each
 * ItemsSourcesRefresh.
 */
using Syncfusion.DataSource.Extensions;
using Pelberia.Mobile.Models.Statistics;
using System.Linq;
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.ViewModels.Statistics
{
    public class StatisticsViewModel : BaseViewModel
    {
        private StatisticsModel model;

        public StatisticsViewModel()
        {
        }

        public StatisticsModel Model
        {
            get => model;
            set
            {
                model = value;
                NotifyPropertyChanged(nameof(Model));
            }
        }

        public void ItemsSourcesRefresh()
        {
            // Everything is filled on a local object and assigned to Model once, so bindings get a
            // single change notification with complete data. The training completion list is
            // ordered by Percent, highest first.
            var result = new StatisticsModel();
            result.PercentEmployeesLinked = App.DranoLixApiClient.GetPercentEmployeesLinked().Data;
            result.TotalPointsModel = App.DranoLixApiClient.GetTotalPointsActive().Data;
            result.PercentTrainingsCompletedViewList = App.DranoLixApiClient.GetStatsCompletedView().Data.ToList();
            result.PercentTrainingsCompletedViewList = result.PercentTrainingsCompletedViewList.OrderByDescending(x => x.Percent).ToList();
            Model = result;
        }
    }
}
