/*
 * One timesheet entry for a date key: project, task, telework flag, and TimeAltKeyIn and
 * TimeAltKeyOut values.
 */
namespace Pelberia.Mobile
{
    public class TimesheetDetailModel
    {
        public int DateKey { get; set; }
        public int Id { get; set; }
        public string ProjectCode { get; set; }
        public string ProjectName { get; set; }
        public string Task { get; set; }
        public bool Telework { get; set; }
        public int TimeAltKeyIn { get; set; }
        public int TimeAltKeyOut { get; set; }
    }
}
