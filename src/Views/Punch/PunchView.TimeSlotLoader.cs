/*
 * Extends the PunchView partial class with a nested sealed helper holding a PunchView reference
 * and an object array.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Views.Punch
{
    public partial class PunchView : PancakeView
	{
        private sealed partial class TimeSlotItemTemplate
        {
            internal object[] parentValues;
            internal PunchView root;

            /// <summary>
            /// Assigns neither field, so both stay null after construction.
            /// </summary>
            public TimeSlotItemTemplate()
            {
            }
        }
    }
}
