using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Punch
{

    public partial class PunchView : PancakeView
    {
    }

}
