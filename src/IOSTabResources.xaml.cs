/*
 * Code-behind for a XAML resource dictionary loaded from its XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Pelberia.Mobile
{
	[XamlFilePath ("Styles\\TabControl\\IOSTabResources.xaml")]
	public partial class IOSTabResources : ResourceDictionary
	{
		public IOSTabResources ()
		{
			// Fills this dictionary with the resources declared in the XAML.
			InitializeComponent ();
		}
	}
}
