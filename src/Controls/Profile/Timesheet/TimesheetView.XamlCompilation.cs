using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimesheetView : ContentView
	{
	}
}
