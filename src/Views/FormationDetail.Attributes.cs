using Pelberia.Mobile.Views.Filter;
using Syncfusion.SfListView.XForms;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Popups;
using Pelberia.Mobile.Utils.Preferences;
using Pelberia.Mobile.ViewModels.Formations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormationDetail : ContentPage
    {
    }
}
