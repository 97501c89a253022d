/*
 * Builds a XAML-compiled page whose bindings resolve against a new CurfewLetterViewModel created
 * for each page instance.
 */
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CurfewLetterPage : ContentPage
	{
		public CurfewLetterPage()
		{
			InitializeComponent();
			// Set after InitializeComponent, so the XAML-built controls exist before their
			// bindings receive this view model.
			BindingContext = new CurfewLetterViewModel();
		}
	}
}
