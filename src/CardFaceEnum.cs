/*
 * Two card sides: FRONT is 0 and the default, BACK is 1.
 */
namespace Pelberia.Mobile
{
    public enum CardFaceEnum
    {
        FRONT,
        BACK
    }
}
