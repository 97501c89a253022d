/*
 * One worked time slot with optional start and end times, a project link and display texts around
 * each time.
 */
namespace Pelberia.Mobile
{
    public class TimeSlotModel
    {
        public int? SolvafenId { get; set; }
        public string ProjectCode { get; set; }
        // Secondes depuis minuit.
        public int? Start { get; set; }
        /// <summary>
        /// Same unit as Start. While End is null the slot is open, and
        /// PunchModel.CalculateTotalWorkedTime counts it up to the current time.
        /// </summary>
        public int? End { get; set; }
        /// <summary>
        /// HasStart and HasEnd are derived on each read and have no setters.
        /// </summary>
        public bool HasStart => Start.HasValue;
        public bool HasEnd => End.HasValue;
        public string StartPrefixDisplay { get; set; }
        public string StartSuffixDisplay { get; set; }
        public string EndPrefixDisplay { get; set; }
        public string EndSuffixDisplay { get; set; }
        public bool IsSiteMode { get; set; }
        public bool IsParkingEditVisible { get; set; }
    }
}
