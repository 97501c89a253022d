/*
 * Parameterless constructor for a Xamarin.Forms content view whose XAML layout is compiled at
 * build time.
 */
using Pelberia.Mobile.Services.Interfaces;
using Pelberia.Mobile.ViewModels.NewsFeed;
using Pelberia.Mobile.WrapperModels;
using Pelberia.Mobile.WrapperModels.NewsFeed;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFeedListView : ContentView
    {
		public NewsFeedListView ()
		{
			// Builds the XAML-declared children; named elements are only usable after this call.
			InitializeComponent ();
		}
    }
}
