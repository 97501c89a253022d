/*
 * Daily timesheet with a status, a note, an edit-block time and optional payable, bank, sick and
 * vacation totals.
 */
using System;

namespace Pelberia.Mobile
{
    public class TimesheetModel
    {
        public int DateKey { get; set; }
        public DateTime DateTimeBlockEdit { get; set; }
        public int Id { get; set; }
        public string Note { get; set; }

        public ApprobationStatusEnum Status { get; set; }

        public decimal? TotalBank { get; set; }
        public decimal? TotalPayable { get; set; }
        public decimal? TotalSick { get; set; }
        public decimal? TotalVacation { get; set; }
    }
}
