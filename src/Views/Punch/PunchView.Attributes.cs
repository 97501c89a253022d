using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.Fields;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Repositories;
using Pelberia.Mobile.Views.Popups;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Pelberia.Mobile.Views.Punch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PunchView : PancakeView
    {
    }
}
