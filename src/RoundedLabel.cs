using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Étiquette du gabarit d'erreur du lecteur vidéo (VideoPlayerResources).
    public class RoundedLabel : Label
    {
    }
}
