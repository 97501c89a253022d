/*
 * Region values that RegionHelper maps codes onto; None is the zero default.
 */
namespace Pelberia.Mobile
{
    public enum RegionEnum
    {
        None,
        Montreal,
        Ottawa,
        Quebec
    }
}
