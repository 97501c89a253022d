/*
 * Hours-worked approval record in the form sent back for saving: break flags, absence data,
 * status, the AM and PM start and end times as strings, and nullable worked time and parking
 * amount. It is filled by HoursWorkedApprobationModel.ToEntity, which sets every property here.
 */
namespace Pelberia.Mobile.Models
{
    public class HoursWorkedApprobationEntity
    {
        public int? AbsenceCode { get; set; }
        public int? ActivityId { get; set; }
        public bool AmBreak { get; set; }
        public decimal? AmountParkingGain { get; set; }
        public int Id { get; set; }
        public bool IsAbsence { get; set; }
        public bool IsPension { get; set; }
        public bool IsTraveling { get; set; }
        public bool LunchBreak { get; set; }
        public bool PmBreak { get; set; }
        public ApprobationStatusEnum Status { get; set; }
        public string TimeEndAM { get; set; }
        public string TimeEndPM { get; set; }
        public string TimeStartAM { get; set; }
        public string TimeStartPM { get; set; }
        public string TransportTimeGainStr { get; set; }
        public decimal? WorkedTime { get; set; }
    }
}
