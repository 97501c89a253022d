/*
 * One day row of hours worked. WorkedTimeFormatted shows "-" for zero or less; otherwise it shows
 * the result of DateTimeHelper.ConvertDecimalToString, with " *" appended when NoBreak is set.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class HoursWorkedConfirmationFactoryModel : BaseModel
    {
        public int DateKey { get; set; }
        public string DayName { get; set; }
        public bool NoBreak { get; set; }

        public decimal WorkedTime { get; set; }
        public string WorkedTimeFormatted => WorkedTime <= 0 ? "-" : DateTimeHelper.ConvertDecimalToString(WorkedTime) + (NoBreak ? " *" : string.Empty);
    }
}
