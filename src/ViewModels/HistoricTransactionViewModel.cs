/*
 * Loads the user's historic point transactions, adds event names to those tied to an event, and
 * exposes the list with the total points spent. The constructor triggers ItemsSourceRefresh, which
 * makes one extra API call for each transaction that has an EventId.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile.ViewModels
{
    public class HistoricTransactionViewModel : BaseViewModel
    {
        private List<TransactionPointsModel> historicTransaction;

        private int totalPoints;

        public HistoricTransactionViewModel()
        {
            ItemsSourceRefresh();
        }

        #region properties
        public List<TransactionPointsModel> HistoricTransaction
        {
            get => historicTransaction;
            set
            {
                historicTransaction = value;
                NotifyPropertyChanged(nameof(HistoricTransaction));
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
            var historicTransations = App.DranoLixApiClient.GetHistoricTransactionPoints().Data.ToList();
            historicTransations.ForEach(x =>
            {
                // Only the first Details entry gets the event flag and name, so a transaction with
                // an EventId is expected to carry at least one detail.
                if (x.EventId.HasValue)
                {
                    x.Details[0].HasEvent = true;
                    x.Details[0].EventName = App.DranoLixApiClient.GetEventNameById(x.EventId.Value).Data;
                }
            });
            HistoricTransaction = historicTransations;
            // Assigned after the event names are filled; for example, two transactions spending 40
            // and 15 give 55.
            TotalPoints = HistoricTransaction.Sum(x => x.TotalPointsSpent);
        }
        #endregion
    }
}
