/*
 * Resource dictionary backed by compiled XAML, loaded when an instance is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomTabResources : ResourceDictionary
	{
		public CustomTabResources()
		{
			InitializeComponent();
		}
	}
}
