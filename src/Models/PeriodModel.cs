/*
 * A labelled week-of-year period within a year.
 */
namespace Pelberia.Mobile.Models
{
    public class PeriodModel
    {
        public string Label { get; set; }
        public int WeekInYear { get; set; }
        public int Year { get; set; }
    }
}
