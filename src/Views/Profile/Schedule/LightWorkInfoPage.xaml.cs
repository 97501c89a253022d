/*
 * Xamarin.Forms page whose compiled XAML binds to a view model built from the worker model passed
 * in.
 */
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.ViewModels.Profile;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LightWorkInfoPage : ContentPage
	{
		public LightWorkInfoPage(WorkerModel model)
		{
			InitializeComponent ();

            // Each page creates its own view model, so XAML bindings resolve against this worker.
            BindingContext = new LightWorkInfoViewModel(model);
        }
	}
}
