/*
 * A Xamarin.Forms resource dictionary whose entries load from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace Pelberia.Mobile
{
	public partial class CabernetLightTheme : ResourceDictionary
	{
		public CabernetLightTheme()
		{
			InitializeComponent();
		}
	}
}
