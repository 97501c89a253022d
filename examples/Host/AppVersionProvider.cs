using Pelberia.Mobile;
using Pelberia.Mobile.Interfaces;
using Xamarin.Forms;

namespace Host
{
    // Version de l'application et appareil, comme les donne le projet de la plateforme.
    public class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion => typeof(App).Assembly.GetName().Version.ToString(3);

        public int Device => (int)(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? DeviceEnum.iOS : DeviceEnum.Android);

        public string DeviceId => Environment.MachineName;
    }
}
