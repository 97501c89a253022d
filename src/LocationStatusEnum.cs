/*
 * Possible statuses of a location reading; Ok is the zero default.
 */
namespace Pelberia.Mobile
{
    public enum LocationStatusEnum
    {
        Ok,
        Spoofed,
        Undefined,
        FeatureNotSupported,
        FeatureNotEnabled,
        NoPermission,
        DeclinePolicy
    }
}
