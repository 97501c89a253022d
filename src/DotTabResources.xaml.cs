/*
 * Code-behind for a build-time compiled XAML resource dictionary.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DotTabResources : ResourceDictionary
	{
		public DotTabResources()
		{
			// Loads the XAML-declared resources; without this call the dictionary stays empty.
			InitializeComponent();
		}
	}
}
