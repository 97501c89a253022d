/*
 * A single reason, numbered from 1, so the default value zero names none.
 */
namespace Pelberia.Mobile
{
    public enum BonusPointsReasonEnum
    {
        Survey = 1
    }
}
