/*
 * Declares a Xamarin.Forms content page marked for compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Pelberia.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventDetail : ContentPage
    {

		/// <summary>
		/// The body is empty, so no setup happens here.
		/// </summary>
		public EventDetail ()
		{

		}
	}
}
