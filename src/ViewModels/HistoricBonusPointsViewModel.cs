/*
 * Loads the current user's historic bonus entries from the API client and exposes them with their
 * point total for binding. The constructor runs ItemsSourceRefresh, so both properties are filled
 * as soon as the view model exists, and each later call reloads both and notifies.
 */
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;
using System.Linq;

namespace Pelberia.Mobile.ViewModels
{
    public class HistoricBonusPointsViewModel : BaseViewModel
    {
        private HistoricBonusPointsModel[] historicBonusPoints;

        private int totalPoints;

        public HistoricBonusPointsViewModel()
        {
            ItemsSourceRefresh();
        }

        #region properties
        public HistoricBonusPointsModel[] HistoricBonusPoints
        {
            get => historicBonusPoints;
            set
            {
                historicBonusPoints = value;
                NotifyPropertyChanged(nameof(HistoricBonusPoints));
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
            HistoricBonusPoints = App.DranoLixApiClient.GetHistoricBonusPoints().Data;
            // Missing data gives a total of 0 instead of an exception; otherwise entries with
            // Points 10 and 25 give 35.
            TotalPoints = HistoricBonusPoints?.ToList().Sum(x => x.Points) ?? 0;
        }
        #endregion
    }
}
