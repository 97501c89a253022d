using Syncfusion.SfListView.XForms;
using Pelberia.Mobile.API.Model;
using Pelberia.Mobile.API.Model.Data;
using Pelberia.Mobile.Utilities;
using Pelberia.Mobile.Utilities.Providers;
using Pelberia.Mobile.ViewModel;
using Pelberia.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleView : ContentView
    {
        
    }
}
