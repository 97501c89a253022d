/*
 * Interface that declares no members.
 */
namespace Pelberia.Mobile.Interfaces
{
    public interface IAccessToWiFi
    {
    }
}
