// Stand-in for Plugin.Connectivity, Matcha.BackgroundService and OneSignalSDK.Xamarin: the network state a host or test sets, and the background service and push calls recorded.
using System;
using System.Collections.Generic;
namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported { get; set; } = true;

        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public bool IsConnected { get; set; } = true;
    }
}

namespace Matcha.BackgroundService
{
    public static class BackgroundAggregatorService
    {
        public static bool IsRunning { get; private set; }

        public static void StartBackgroundService() => IsRunning = true;

        public static void StopBackgroundService() => IsRunning = false;
    }
}

namespace OneSignalSDK.Xamarin
{
    public class OneSignal
    {
        public static OneSignal Default { get; } = new OneSignal();

        public string ExternalUserId { get; private set; }

        public void SetExternalUserId(string externalId) => ExternalUserId = externalId;

        public event Action<Core.NotificationOpenedResult> NotificationOpened;

        // La plateforme : l'utilisateur a ouvert une notification qui porte ces données additionnelles.
        public void SendNotificationOpened(Dictionary<string, object> additionalData)
            => NotificationOpened?.Invoke(new Core.NotificationOpenedResult { notification = new Core.Notification { additionalData = additionalData } });
    }
}

namespace OneSignalSDK.Xamarin.Core
{
    public class NotificationOpenedResult
    {
        public Notification notification { get; set; }
    }

    public class Notification
    {
        public Dictionary<string, object> additionalData { get; set; }
    }
}
