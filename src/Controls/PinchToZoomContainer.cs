using Xamarin.Forms;

namespace Pelberia.Mobile.Controls
{
    // Conteneur du contenu qu'on agrandit avec deux doigts.
    public class PinchToZoomContainer : ContentView
    {
    }
}
