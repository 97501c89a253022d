namespace Pelberia.Mobile
{
    public static class OneSignalHelper
    {
        // Le SDK OneSignal est initialisé par le projet de la plateforme; l'identifiant externe est posé par FramePage.
        public static void Init()
        {
        }
    }
}
