using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Models
{
    /// <summary>
    /// Editable hours-worked approval row shown in the UI, with worker, project and time details.
    /// Only IsPension and IsTraveling raise change notifications through BaseModel; the other
    /// properties update silently. Clone gives an independent copy for editing, and ToEntity
    /// reduces the row to the fields needed for saving.
    /// </summary>
    public class HoursWorkedApprobationModel : BaseModel
    {
        #region Backing field

        private bool isPension;
        private bool isTraveling;

        #endregion Backing field

        #region Properties

        public int? AbsenceCode { get; set; }
        public string AbsenceReasonDescription { get; set; }
        public int? ActivityId { get; set; }
        public string ActivityName { get; set; }
        public bool AmBreak { get; set; }
        public decimal? AmountParkingGain { get; set; }
        public string ConstructionRoleName { get; set; }
        public string EmployeeNumber { get; set; }
        public string FirstName { get; set; }
        public int Id { get; set; }
        public bool IsAbsence { get; set; }
        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged, so bound views refresh
        /// their pension state.
        /// </summary>
        public bool IsPension { get => isPension; set { isPension = value; NotifyPropertyChanged(nameof(IsPension)); } }
        public bool IsTraveling { get => isTraveling; set { isTraveling = value; NotifyPropertyChanged(nameof(IsTraveling)); } }
        public string LastName { get; set; }
        public bool LastTimeHasAbsence { get; set; }
        public bool LunchBreak { get; set; }
        public bool PmBreak { get; set; }
        public string ProjectCode { get; set; }
        public DateTime ProjectDate { get; set; }
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string Shift { get; set; }
        public ApprobationStatusEnum Status { get; set; }
        public string TimeEndAM { get; set; }
        public string TimeEndPM { get; set; }
        public string TimeStartAM { get; set; }
        public string TimeStartPM { get; set; }
        public string TransportTimeGainStr { get; set; }
        public decimal? WorkedTime { get; set; }
        public string WorkOrder { get; set; }

        #endregion Properties

        /// <summary>
        /// MemberwiseClone copies the fields directly without running setters, so no change
        /// notification fires. Reference-typed members are shared with the original.
        /// </summary>
        public HoursWorkedApprobationModel Clone()
        {
            return (HoursWorkedApprobationModel)MemberwiseClone();
        }

        #region ToEntity
        /// <summary>
        /// Copies all 17 entity properties: id, breaks, absence data, activity, status, times,
        /// worked time and gains. Names, project fields, shift and work order stay behind. A null
        /// item throws NullReferenceException.
        /// </summary>
        public static HoursWorkedApprobationEntity ToEntity(HoursWorkedApprobationModel item)
        {
            return new HoursWorkedApprobationEntity()
            {
                Id = item.Id,
                AmBreak = item.AmBreak,
                AmountParkingGain = item.AmountParkingGain,
                IsPension = item.IsPension,
                IsTraveling = item.IsTraveling,
                LunchBreak = item.LunchBreak,
                PmBreak = item.PmBreak,
                TransportTimeGainStr = item.TransportTimeGainStr,
                WorkedTime = item.WorkedTime,
                Status = item.Status,
                TimeStartAM = item.TimeStartAM,
                TimeStartPM = item.TimeStartPM,
                TimeEndAM = item.TimeEndAM,
                TimeEndPM = item.TimeEndPM,
                IsAbsence = item.IsAbsence,
                AbsenceCode = item.AbsenceCode,
                ActivityId = item.ActivityId
            };
        }
        #endregion
    }
}
