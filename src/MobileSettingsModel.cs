/*
 * Settings model class that declares no members.
 */
namespace Pelberia.Mobile
{
    public class MobileSettingsModel
    {
    }
}
