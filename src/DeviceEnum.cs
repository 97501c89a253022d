/*
 * Unknown is 0; cast to int, Android is 1 and iOS is 2.
 */
namespace Pelberia.Mobile
{
    public enum DeviceEnum
    {
        Unknown,
        Android,
        iOS
    }
}
