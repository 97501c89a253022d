using Pelberia.Advisor;
using Pelberia.Global;
using Pelberia.Global.Navigation.Pages;
using Pelberia.Mobile.Activities.Navigation.ConcretePouring;
using Pelberia.Mobile.Components.Menus;
using Pelberia.Service.Mobile.ConcretePouringApp;
using Pelberia.Service.Mobile.ConcretePouringApp.Entities;
using Pelberia.Service.Mobile.ConcretePouringApp.Enum;
using Pelberia.Service.Mobile.ConcretePouringApp.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringPage : ContentPage
    {
    }
}
