/*
 * Constructs the page, loading its XAML-defined layout and nothing more.
 */
using Pelberia.Mobile.ViewModels;
using Syncfusion.SfListView.XForms;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
	public partial class ResponsiveHelpersPage : ContentPage
	{
        public ResponsiveHelpersPage()
		{
			// Must run before any code touches XAML-named elements.
			InitializeComponent();
        }
    }
}
