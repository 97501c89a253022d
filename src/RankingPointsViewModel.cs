/*
 * Holds two commands that other code assigns. It does not derive from BaseViewModel, so it raises
 * no change notifications.
 */
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile
{
    public class RankingPointsViewModel
    {
        public Command PointsCommand { get; set; }

        public Command RankingCommand { get; set; }

        public RankingPointsViewModel()
        {
        }
    }
}
