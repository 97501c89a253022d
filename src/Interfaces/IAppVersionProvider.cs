namespace Pelberia.Mobile.Interfaces
{
    // Fourni par le projet de la plateforme (DependencyService).
    public interface IAppVersionProvider
    {
        string AppVersion { get; }
        int Device { get; }
        string DeviceId { get; }
    }
}
