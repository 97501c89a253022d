/*
 * Read-only view of one day's worked hours on a project, including role, activity, pension flag
 * and the optional parking and travel amounts. WorkedTime and the gain amounts are nullable and
 * may be absent.
 */
using System;

namespace Pelberia.Mobile.Models.HoursWorkConfirmation
{
    public class HoursWorkedModel
    {
        public string ActivityName { get; set; }
        public decimal? AmountParkingGain { get; set; }
        public decimal? AmountTravelingGain { get; set; }
        public string ConstructionRoleName { get; set; }
        public bool IsPension { get; set; }
        public DateTime ProjectDate { get; set; }
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public string TransportTimeGainStr { get; set; }
        public decimal? WorkedTime { get; set; }
    }
}
