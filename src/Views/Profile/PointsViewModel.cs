/*
 * Holds the current user's point totals for a points summary view, and each setter raises a change
 * notification. FetchPoints fills the totals with three synchronous API calls and works out the
 * spent total locally. The four commands are settable properties that are not assigned here.
 */
using System.Linq;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile
{
    public class PointsViewModel : BaseViewModel
    {
        private int remainingPoints;
        private int totalAccumulatedPoints;
        private int totalBonusPoints;
        private int totalSpentPoints;

        public Command HistoricBonusPointsCommand { get; set; }

        public Command HistoricScoreCommand { get; set; }

        public Command HistoricTransactionCommand { get; set; }

        public Command ProductItemsCommand { get; set; }

        public int RemainingPoints
        {
            get => remainingPoints;
            set
            {
                remainingPoints = value;
                NotifyPropertyChanged(nameof(RemainingPoints));
            }
        }

        public int TotalAccumulatedPoints
        {
            get => totalAccumulatedPoints;
            set
            {
                totalAccumulatedPoints = value;
                NotifyPropertyChanged(nameof(TotalAccumulatedPoints));
            }
        }

        public int TotalBonusPoints
        {
            get => totalBonusPoints;
            set
            {
                totalBonusPoints = value;
                NotifyPropertyChanged(nameof(TotalBonusPoints));
            }
        }

        public int TotalSpentPoints
        {
            get => totalSpentPoints;
            set
            {
                totalSpentPoints = value;
                NotifyPropertyChanged(nameof(TotalSpentPoints));
            }
        }

        /// <summary>
        /// Accumulated points must be read before remaining points because spent is their
        /// difference. For example, 1200 accumulated and 450 remaining gives 750 spent.
        /// </summary>
        public void FetchPoints()
        {
            TotalAccumulatedPoints = App.DranoLixApiClient.GetTotalPointsFromCurrentUser().Data;
            RemainingPoints = App.DranoLixApiClient.GetRemainingPointsFromCurrentUser().Data;
            TotalSpentPoints = TotalAccumulatedPoints - RemainingPoints;
            // Bonus points are the sum over the historic bonus records, so an empty history yields
            // 0 rather than an error.
            TotalBonusPoints = App.DranoLixApiClient.GetHistoricBonusPoints().Data.ToList().
                Sum(x => x.Points);
        }
    }
}
