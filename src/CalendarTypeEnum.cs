/*
 * Six kinds: None is 0 and the default, the others run 1 to 5.
 */
namespace Pelberia.Mobile
{
    public enum CalendarTypeEnum
    {
        None,
        PayStub,
        HoursWorkedConfirmation,
        Timesheet,
        AvailabilitySaturday,
        Schedule
    }
}
