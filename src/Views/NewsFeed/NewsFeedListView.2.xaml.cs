using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        public NewsFeedListView()
        {
            InitializeComponent();
        }
    }
}
