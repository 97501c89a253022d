using Pelberia.Mobile.Models;
using Pelberia.Mobile.Utility.Extensions;
using Syncfusion.XForms.AppearanceProvider;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedDetailPage : ContentPage
    {
    }
}
