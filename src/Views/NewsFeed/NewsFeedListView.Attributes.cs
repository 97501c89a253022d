using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Matcha.BackgroundService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.SimpleLogger.Abstractions;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.ViewModels.NewsFeed;
using Pelberia.Mobile.ViewModels.PelberiaSocial.Chat;
using Pelberia.Mobile.Views.Controls.Local;
using Pelberia.Mobile.Views.NewsFeed.Popup;
using PelberiaSuite.Mobile.Models;
using PelberiaSuite.Mobile.Models.Chat;
using PelberiaSuite.Mobile.Models.EnterpriseFeed;
using PelberiaSuite.Mobile.Models.NewsFeed;
using Syncfusion.XForms.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
    }
}
