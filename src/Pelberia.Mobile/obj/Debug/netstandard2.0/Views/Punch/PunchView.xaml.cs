using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView : PancakeView
	{
        private sealed partial class hx
        {
            internal object[] parentValues;
            internal PunchView root;

            public hx()
            {
            }
        }
    }
}
