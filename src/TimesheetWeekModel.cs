/*
 * Weekly total text keyed by a date key.
 */
namespace Pelberia.Mobile
{
    public class TimesheetWeekModel
    {
        public int DateKey { get; set; }
        public string Total { get; set; }
    }
}
