/*
 * Bindable calendar day whose properties each raise a change notification when set. The main
 * constructor keeps only the date part and marks the day selected when it falls on the same
 * calendar day as the current selection.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DayModel : BaseModel
    {
        private DateTime date;
        private bool hasData;
        private bool hasDataNotView;
        private bool isHoliday;
        private bool isSelected;

        /// <summary>
        /// IsHoliday is not set here and stays false.
        /// </summary>
        public DayModel(bool hasData, bool hasDataNotView, DateTime date, DateTime currentSelectedDate)
        {
            HasData = hasData;
            HasDataNotView = hasDataNotView;
            Date = date.Date;
            // Compares only date parts, so 14:30 on the selected day still counts as selected.
            IsSelected = Date == currentSelectedDate.Date;
        }

        /// <summary>
        /// Leaves every flag false and Date at DateTime.MinValue until they are set.
        /// </summary>
        public DayModel()
        {
        }

        public DateTime Date
        {
            get => date;
            set
            {
                date = value;
                NotifyPropertyChanged();
            }
        }

        public bool HasData
        {
            get => hasData;
            set
            {
                hasData = value;
                NotifyPropertyChanged();
            }
        }

        public bool HasDataNotView
        {
            get => hasDataNotView;
            set
            {
                hasDataNotView = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsHoliday
        {
            get => isHoliday;
            set
            {
                isHoliday = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                NotifyPropertyChanged();
            }
        }
    }
}
