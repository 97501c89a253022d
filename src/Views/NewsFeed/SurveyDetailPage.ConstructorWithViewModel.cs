/*
 * Builds the survey detail page by loading its compiled XAML layout and binding it to a newly
 * created view model.
 */
using Pelberia.Mobile.Utilities;
using Pelberia.Mobile.Utilities.Logging;
using Pelberia.Mobile.Utilities.Services;
using Pelberia.Mobile.Utilities.Settings;
using Pelberia.Mobile.ViewModels.NewsFeed;
using Pelberia.Mobile.ViewModels.Popups;
using Pelberia.Mobile.Views.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SurveyDetailPage : ContentPage
	{
		public SurveyDetailPage()
		{
			InitializeComponent();
			// Each page instance creates its own view model, so survey state is not shared between
			// pages.
			this.BindingContext = new SurveyDetailViewModel();
		}
	}
}
