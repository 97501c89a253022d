using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleView : ContentView
    {
    }
}
