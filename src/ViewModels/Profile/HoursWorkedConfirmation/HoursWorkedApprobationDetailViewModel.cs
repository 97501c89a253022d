/*
 * Loads one hours-worked record by id, along with the worker activity list, and lets the view edit
 * its times, absence reason and activity. It also computes the record's worked hours. The four
 * time strings are exposed as parsed TimeSpans. CalculateHoursWorkedApprobation first runs
 * CheckTime, then ConvertTimeNight moves night-shift times past midnight, then it sums the periods
 * and applies break adjustments. Each edit ends by assigning a clone of the record back through
 * the HoursWorkedApprobation setter, which raises the change notification. Approve sends the
 * edited record back through the API client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Pelberia.Mobile.Models;
using Xamarin.Forms;
using Resources = Pelberia.Mobile.Properties.Resources;
namespace Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation
{
	public class HoursWorkedApprobationDetailViewModel : BaseViewModel
	{
		/// <summary>
		/// Backing field that is replaced by a new clone after each edit, so any reference taken
		/// earlier points to the previous instance.
		/// </summary>
		private HoursWorkedApprobationModel hoursWorkedApprobation;

        /// <summary>
        /// Both API calls block on their results through .Data. Reasons is assigned before the
        /// record is loaded because SetAbsenceReasonDescription looks up the record's absence code
        /// in that list.
        /// </summary>
        public HoursWorkedApprobationDetailViewModel(int id, List<ReasonAbsenceModel> reasons)
        {
            Reasons = reasons;
            HoursWorkedApprobation = App.DranoLixApiClient.GetHoursWorkedApprobationById(id).Data;
            WorkerActivities = App.DranoLixApiClient.GetWorkerActivitiesList().Data.ToList();
            SetAbsenceReasonDescription();
        }
        /// <summary>
        /// Null when the record is missing or its morning end string is empty; otherwise the string
        /// is parsed, so "13:30" gives 13 h 30 min. The other three time properties follow the same
        /// rule.
        /// </summary>
        public TimeSpan? EndAM
        {
            get
            {
                if (string.IsNullOrEmpty(HoursWorkedApprobation?.TimeEndAM))
                {
                    return null;
                }
                return TimeSpan.Parse(HoursWorkedApprobation.TimeEndAM);
            }
        }
        public TimeSpan? EndPM
        {
            get
            {
                if (string.IsNullOrEmpty(HoursWorkedApprobation?.TimeEndPM))
                {
                    return null;
                }
                return TimeSpan.Parse(HoursWorkedApprobation.TimeEndPM);
            }
        }
        /// <summary>
        /// The setter raises the notification on every assignment, even when the same instance is
        /// assigned again.
        /// </summary>
        public HoursWorkedApprobationModel HoursWorkedApprobation
        {
            get
            {
                return hoursWorkedApprobation;
            }
            set
            {
                hoursWorkedApprobation = value;
                NotifyPropertyChanged(nameof(HoursWorkedApprobation));
            }
        }
        public List<ReasonAbsenceModel> Reasons { get; set; }
        public TimeSpan? StartAM
        {
            get
            {
                if (string.IsNullOrEmpty(HoursWorkedApprobation?.TimeStartAM))
                {
                    return null;
                }
                return TimeSpan.Parse(HoursWorkedApprobation.TimeStartAM);
            }
        }
        public TimeSpan? StartPM
        {
            get
            {
                if (string.IsNullOrEmpty(HoursWorkedApprobation?.TimeStartPM))
                {
                    return null;
                }

                return TimeSpan.Parse(HoursWorkedApprobation.TimeStartPM);
            }
        }

        public ICommand TimePickerCancelCommand { get; set; }
        public ICommand TimePickerOkCommand { get; set; }
        public List<WorkerActivityModel> WorkerActivities { get; set; }
        /// <summary>
        /// Converts the held record with ToEntity and returns the boolean carried in the API
        /// response to the update.
        /// </summary>
        public bool Approve()
        {
            return App.DranoLixApiClient.UpdateHoursWorkedApprobation(HoursWorkedApprobationModel.ToEntity(HoursWorkedApprobation)).Data;
        }

        /// <summary>
        /// Worked time is stored in decimal hours. Only the four time layouts accepted by CheckTime
        /// produce a computed value; any other layout stores -1.
        /// </summary>
        public void CalculateHoursWorkedApprobation()
        {
            int errorCode = -1;
            if (CheckTime())
            {
                // Check if night shift
                var timeOfDay = ConvertTimeNight(StartAM, EndAM, StartPM, EndPM);

                #region HoursWorkedApprobation

                // Morning start to afternoon end with no midday split. For a night shift, 22:00 to
                // 06:00 becomes 22:00 to 30:00 after ConvertTimeNight, which gives 8 hours.
                if (timeOfDay.StartAM != null && timeOfDay.EndAM == null && timeOfDay.StartPM == null && timeOfDay.EndPM != null)
                {
                    HoursWorkedApprobation.WorkedTime = (decimal)((TimeSpan)(timeOfDay.EndPM - timeOfDay.StartAM)).TotalHours;
                }
                else if (timeOfDay.StartAM != null && timeOfDay.EndAM != null && timeOfDay.StartPM != null && timeOfDay.EndPM != null)
                {
                    // Split day, summed as morning period plus afternoon period: 08:00–13:00 and
                    // 14:00–17:00 give 5 + 3 = 8 hours.
                    HoursWorkedApprobation.WorkedTime = (decimal)(((TimeSpan)(timeOfDay.EndAM - timeOfDay.StartAM)) + ((TimeSpan)(timeOfDay.EndPM - timeOfDay.StartPM))).TotalHours;
                }
                else if (timeOfDay.StartAM != null && timeOfDay.EndAM != null && timeOfDay.StartPM == null && timeOfDay.EndPM == null)
                {
                    HoursWorkedApprobation.WorkedTime = (decimal)((TimeSpan)(timeOfDay.EndAM - timeOfDay.StartAM)).TotalHours;
                }
                else if (timeOfDay.StartAM == null && timeOfDay.EndAM == null && timeOfDay.StartPM != null && timeOfDay.EndPM != null)
                {
                    HoursWorkedApprobation.WorkedTime = (decimal)((TimeSpan)(timeOfDay.EndPM - timeOfDay.StartPM)).TotalHours;
                }
                
                // Applied after the period sum: each break flag adds a quarter hour, and a missing
                // lunch break removes half an hour. For example, 8 h with AmBreak and no lunch
                // break gives 8 + 0.25 − 0.5 = 7.75. These steps run only when CheckTime passed,
                // so -1 is never adjusted.
                if(HoursWorkedApprobation.AmBreak)
                    HoursWorkedApprobation.WorkedTime+= 0.25M;
                if (HoursWorkedApprobation.PmBreak)
                    HoursWorkedApprobation.WorkedTime += 0.25M;
                if (!HoursWorkedApprobation.LunchBreak)
                    HoursWorkedApprobation.WorkedTime -= 0.5M;

                #endregion
            }
            else
            {
                // error code
                HoursWorkedApprobation.WorkedTime = errorCode;
            }
            // Assigning a clone through the setter raises the change notification, so views
            // re-read WorkedTime.
            HoursWorkedApprobation = HoursWorkedApprobation.Clone();
        }
        /// <summary>
        /// Tests the raw strings rather than the parsed values and accepts exactly four layouts:
        /// morning start with afternoon end only, all four times, the morning pair only, or the
        /// afternoon pair only. Any other mix, including all four empty, returns false.
        /// </summary>
        public bool CheckTime()
        {
            // startAm EndAm StartPm EndPm
            // X X
            if (!string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartAM) && string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndAM) &&
                string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartPM) && !string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndPM))
                return true;
            // X X X X
            if (!string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartAM) && !string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndAM) &&
                !string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartPM) && !string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndPM))
                return true;
            // X X
            if (!string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartAM) && !string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndAM) &&
                string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartPM) && string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndPM))
                return true;
            // X X
            if (string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartAM) && string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndAM) &&
                !string.IsNullOrEmpty(HoursWorkedApprobation.TimeStartPM) && !string.IsNullOrEmpty(HoursWorkedApprobation.TimeEndPM))
                return true;
            return false;
        }
        /// <summary>
        /// Editing the record's fields directly never passes through the HoursWorkedApprobation
        /// setter, so this reassignment is what raises the notification.
        /// </summary>
        public void RefreshHoursWorkedApprobation()
        {
            HoursWorkedApprobation = HoursWorkedApprobation.Clone();
        }
        /// <summary>
        /// The description is refreshed before the clone, so the notified record carries both the
        /// new code and its text.
        /// </summary>
        public void SetAbsence(int reasonCode)
        {
            HoursWorkedApprobation.AbsenceCode = reasonCode;
            SetAbsenceReasonDescription();
            RefreshHoursWorkedApprobation();
        }
        public void SetWorkerActivity(int workerActivityId)
        {
            HoursWorkedApprobation.ActivityId = workerActivityId;
            // An id not found in WorkerActivities leaves ActivityName empty, while ActivityId
            // still takes the new id.
            WorkerActivityModel activity = WorkerActivities.Find(x => workerActivityId == x.Id);
            HoursWorkedApprobation.ActivityName = activity is null ? string.Empty : activity.DescCodeActivity;
            RefreshHoursWorkedApprobation();
        }

        /// <summary>
        /// Moves b one day forward when it falls before a: a = 22:00 and b = 02:00 gives 26:00. A
        /// null b stays null, and a b equal to a is kept as is.
        /// </summary>
        TimeSpan? CompareTimeSpan(TimeSpan a, TimeSpan? b)
        {
            if (b != null)
            {
                if (b < a)
                    return b.Value + TimeSpan.FromHours(24);
                else
                    return b;
            }
            return b;
        }

        /// <summary>
        /// An empty shift or one of the four listed codes counts as day work, and the times come
        /// back unchanged. Any other shift anchors on the first given time among startAm, endAm and
        /// startPm, and each later time earlier than that anchor moves to the next day. When only
        /// endPm is given, every field of the result stays null.
        /// </summary>
        DayTime ConvertTimeNight(TimeSpan? startAm, TimeSpan? endAm, TimeSpan? startPm, TimeSpan? endPm)
        {
            // Check if day or night shift
            if (string.IsNullOrEmpty(HoursWorkedApprobation.Shift) ||
                   HoursWorkedApprobation.Shift == "0001" || // Diurno
                   HoursWorkedApprobation.Shift == "0004" || // Tardes
                   HoursWorkedApprobation.Shift == "0006" || // Completa Tarde
                   HoursWorkedApprobation.Shift == "0005")   // Partida
            {
                return new DayTime() { StartAM = startAm, EndAM = endAm, StartPM = startPm, EndPM = endPm }; ;
            }

            DayTime dayTime = new DayTime();
            if (startAm != null)
            {
                dayTime.StartAM = startAm;
                dayTime.EndAM = CompareTimeSpan(dayTime.StartAM.Value, endAm);
                dayTime.StartPM = CompareTimeSpan(dayTime.StartAM.Value, startPm);
                dayTime.EndPM = CompareTimeSpan(dayTime.StartAM.Value, endPm);
            }
            else if (endAm != null)
            {
                dayTime.EndAM = endAm;
                dayTime.StartPM = CompareTimeSpan(dayTime.EndAM.Value, startPm);
                dayTime.EndPM = CompareTimeSpan(dayTime.EndAM.Value, endPm);
            }
            else if (startPm != null)
            {
                dayTime.StartPM = startPm;
                dayTime.EndPM = CompareTimeSpan(dayTime.StartPM.Value, endPm);
            }
            return dayTime;
        }

        /// <summary>
        /// Uses the AbsenceNotDefined resource text when the record has no absence code.
        /// </summary>
        private void SetAbsenceReasonDescription()
        {
            HoursWorkedApprobation.AbsenceReasonDescription = HoursWorkedApprobation.AbsenceCode.HasValue ? Reasons.Find(x => x.ReasonCode == HoursWorkedApprobation.AbsenceCode).Description : Resources.AbsenceNotDefined;
        }
    }

}
