using OneSignalSDK.Xamarin;

namespace Pelberia.Mobile
{
    public static class OneSignalHelper
    {
        // Le SDK OneSignal est initialisé par le projet de la plateforme; l'identifiant externe est posé par FramePage.
        // Ici : une notification ouverte mène à la page que nomment ses données additionnelles (App).
        public static void Init()
        {
            // Removing first stops repeated Init calls from attaching the handler twice; removing
            // an unattached handler does nothing.
            OneSignal.Default.NotificationOpened -= App.OnNotificationOpened;
            OneSignal.Default.NotificationOpened += App.OnNotificationOpened;
        }
    }
}
