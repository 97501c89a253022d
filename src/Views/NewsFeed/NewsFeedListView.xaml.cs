using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Favoured;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
    }
}
