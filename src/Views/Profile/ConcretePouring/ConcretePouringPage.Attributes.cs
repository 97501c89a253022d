using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Profile.ConcretePouring;
using Syncfusion.SfCalendar.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringPage : ContentPage
    {
    }
}
