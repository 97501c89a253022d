/*
 * Declares the constructor of the partial NewsFeedListView content view, which only loads the
 * view's compiled XAML layout and adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.DatabaseConfiguration;
using Pelberia.Mobile.DatabaseConfiguration.NewsFeedService;
using Pelberia.Mobile.ApiServices.NewsFeed;
using Pelberia.Mobile.Model.Common;
using Pelberia.Mobile.Resources.Styles;
using Pelberia.Mobile.Resources;
using Pelberia.Mobile.CustomControls;
using Pelberia.Mobile.Views.NewsFeed.Comments;
using Pelberia.Mobile.ViewModel.NewsFeed;
using Pelberia.Mobile.Services.Common;
using Pelberia.Mobile.CustomControls.ParameterizedControls;
using Pelberia.Mobile.ViewModel.Chat;
using Pelberia.Mobile.Views.Chat.WhatsNew;
using Pelberia.Mobile.Views.NewsFeed.AlertAndMessage;
using Pelberia.Mobile.Shared;
using Syncfusion.SfRotator.XForms;
using Pelberia.Mobile.Services.Rest;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
        public NewsFeedListView()
        {
            // Builds the visual tree from the XAML markup; until it runs, fields for named XAML
            // elements remain null, so any setup code that uses them must come after this call.
            InitializeComponent();
        }
    }
}
