using Pelberia.Mobile.Models.Profile.POCO;
using Matcha.BackgroundService;
using Syncfusion.SfBusyIndicator.XForms;
using Pelberia.Mobile.Models.Profile.ObjectsRequest;
using Pelberia.Mobile.Models.Profile.ObjectsResponse;
using Pelberia.Mobile.Services.HTTPService;
using Pelberia.Mobile.Utils.Functions;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.Profile.POCO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyContactsPage : ContentPage
    {
    }
}
