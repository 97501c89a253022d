/*
 * Code-behind for a page whose XAML is compiled at build time; the constructor only loads the
 * XAML-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResponsiveHelpersPage : ContentPage
	{
		public ResponsiveHelpersPage()
		{
			InitializeComponent();
		}
	}
}
