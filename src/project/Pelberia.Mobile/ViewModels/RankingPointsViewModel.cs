using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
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
