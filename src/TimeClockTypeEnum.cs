/*
 * Kinds of time clock; None is the zero default.
 */
namespace Pelberia.Mobile
{
    public enum TimeClockTypeEnum
    {
        None,
        MobilePunch,
        WeeklyTimeInterval
    }
}
