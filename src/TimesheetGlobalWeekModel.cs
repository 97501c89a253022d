/*
 * Week summary holding one GlobalDayModel per weekday. The constructor fills Days so that each
 * index matches its DayOfWeek value, and TotalPayableString raises a change notification when set.
 */
using System;
using System.Collections.Generic;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class TimesheetGlobalWeekModel : BaseViewModel
    {
        private string totalPayableString;

        public TimesheetGlobalWeekModel()
        {
            Days = new List<GlobalDayModel>();

            // Enum.GetValues returns Sunday (0) through Saturday (6) in order, which gives seven
            // entries with Days[0] as Sunday.
            foreach (DayOfWeek dayOfWeek in System.Enum.GetValues(typeof(DayOfWeek)))
            {
                Days.Add(new GlobalDayModel(dayOfWeek));
            }
        }

        public List<GlobalDayModel> Days { get; set; }

        public string TotalPayableString
        {
            get => totalPayableString;
            set
            {
                totalPayableString = value;
                NotifyPropertyChanged();
            }
        }

        public string TotalWorked { get; set; }
    }

    public class GlobalDayModel
    {
        public GlobalDayModel(DayOfWeek dayOfWeek)
        {
            // The resource key is "DayOfWeek" plus the numeric day, e.g. Monday reads "DayOfWeek1"
            // in Resources.Culture. DayTotal starts at "00:00".
            DayName = Properties.Resources.ResourceManager.GetString("DayOfWeek" + ((int) dayOfWeek), Properties.Resources.Culture);
            DayTotal = "00:00";
        }

        public string DayName { get; set; }
        public string DayTotal { get; set; }
        public bool HasHoliday { get; set; }
    }
}
