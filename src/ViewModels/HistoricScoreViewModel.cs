/*
 * Loads historic score entries through the API client and exposes them with the sum of their
 * points; the constructor calls ItemsSourceRefresh, which can be called again to reload both bound
 * properties.
 */
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;
using System.Linq;

namespace Pelberia.Mobile.ViewModels
{
    public class HistoricScoreViewModel : BaseViewModel
    {
        private HistoricScoreModel[] historicScore;

        private int totalPoints;

        public HistoricScoreViewModel()
        {
            ItemsSourceRefresh();
        }

        #region properties
        public HistoricScoreModel[] HistoricScore
        {
            get => historicScore;
            set
            {
                historicScore = value;
                NotifyPropertyChanged(nameof(HistoricScore));
            }
        }


        public int TotalPoints
        {
            get => totalPoints;
            set
            {
                totalPoints = value;
                NotifyPropertyChanged(nameof(TotalPoints));
            }
        }
        #endregion properties

        #region methods
        public void ItemsSourceRefresh()
        {
            HistoricScore = App.DranoLixApiClient.GetHistoricScore().Data;
            // Runs after HistoricScore is assigned, so the sum reads the fresh array; entries with
            // Points 5 and 7 give a total of 12.
            TotalPoints = HistoricScore.ToList().Sum(x => x.Points);
        }
        #endregion
    }
}
