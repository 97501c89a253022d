/*
 * Vertical is 0 and the default; the combined orientation is 2.
 */
namespace Pelberia.Mobile
{
    public enum ConcretePouringOrientationEnum
    {
        Vertical,
        Horizontal,
        HorizontalVertical
    }
}
