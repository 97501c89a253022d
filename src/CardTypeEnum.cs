/*
 * Four card types valued 0 to 3; CCQ is 0 and the default.
 */
namespace Pelberia.Mobile
{
    public enum CardTypeEnum
    {
        CCQ,
        WAH,
        SIMDUT_WHMIS_ON,
        WHASA4
    }
}
