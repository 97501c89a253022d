using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ListView;
using Syncfusion.DataSource.Extensions;
using Syncfusion.XForms.Buttons;
using Pelberia.Mobile.Models.Api.Profile;
using Pelberia.Mobile.Models.Api.Organization;
using Pelberia.Mobile.Models.Api.Profile.Timesheet;
using Pelberia.Mobile.Models.Controls;
using Pelberia.Mobile.Controls.Profile.Timesheet;
using Syncfusion.XForms.PopupLayout;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimesheetView : ContentView
    {

    }
}
