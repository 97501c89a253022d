/*
 * Shows and records the user's Saturday availability answer in the calendar, but only when the
 * selected date lies in the current week. ItemSourceRefresh loads the user's status, picks the
 * answer button text and fixes SaturdayDate. SendAnswer posts the answer for that date and, on
 * success, updates the cached status and lowers the calendar alert count through CalendarPage.
 * ItemSourceRefresh must therefore run before SendAnswer, and CalendarPage must be assigned before
 * an answer is sent.
 */
using System;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Profile.Calendar;

namespace Pelberia.Mobile.Views.Profile
{
    public class StatusAvailabilitySaturdayViewModel : BaseViewModel, ICalendarViewModel
    {
        private readonly DateTime selectedDate;
        private bool displayData;
        private bool hasHistoric;
        private string respondButtonText;
        private StatusAvailabilitySaturdayModel status;

        public StatusAvailabilitySaturdayViewModel(DateTime selectedDate)
        {
            this.selectedDate = selectedDate;
        }

        public string AnswerButtonText
        {
            get => respondButtonText;
            set
            {
                respondButtonText = value;
                NotifyPropertyChanged(nameof(AnswerButtonText));
            }
        }

        public CalendarPage CalendarPage { get; set; }

        public bool DisplayData
        {
            get => displayData;
            set
            {
                displayData = value;
                NotifyPropertyChanged(nameof(DisplayData));
            }
        }

        public bool HasHistoric
        {
            get => hasHistoric;
            set
            {
                hasHistoric = value;
                NotifyPropertyChanged(nameof(HasHistoric));
            }
        }

        public DateTime SaturdayDate { get; set; }

        public StatusAvailabilitySaturdayModel Status
        {
            get => status;
            set
            {
                status = value;
                NotifyPropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// The week runs from the helper's week start through six days later, inclusive. For
        /// example, a week starting on the 10th covers the 10th to the 16th, so a selected 17th
        /// hides the data and skips the API call.
        /// </summary>
        public void ItemSourceRefresh()
        {
            var weekStart = DateTimeHelper.GetFirstDateOfWeekFromDate(DateTime.Today);
            var weekEnd = weekStart.AddDays(6);

            if (this.selectedDate.Date < weekStart || this.selectedDate.Date > weekEnd)
            {
                DisplayData = false;
                return;
            }

            DisplayData = true;
            Status = App.DranoLixApiClient.GetStatusAvailabilitySaturday(App.CurrentUser.Username).Data;
            // A status with no availability record counts as unanswered, which gives the plain
            // answer label instead of the modify label.
            HasHistoric = Status != null && Status.AvailabilitySaturday != null;
            AnswerButtonText = HasHistoric ? Resources.ModifyMyAnswerButton : Resources.AnswerButton;
            // SaturdayDate is a plain auto property, so the view is not notified. It holds the
            // default DateTime until a refresh gets past the week check.
            SaturdayDate =
                DateTimeHelper.GetNextWeekday(
                    DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc), DayOfWeek.Saturday);
        }

        public void ReduceAlertCount()
        {
            CalendarPage.ReduceAlertCount(CalendarTypeEnum.AvailabilitySaturday, false);
        }

        public bool SendAnswer(bool answer)
        {
            bool result = App.DranoLixApiClient.SetAvailabilitySaturday(App.CurrentUser.Username, answer, 
                SaturdayDate.Date).Data;
            
            if (result)
            {
                ReduceAlertCount();
                // With no cached status, the answer is not mirrored locally, yet HasHistoric still
                // becomes true after a successful send.
                if (Status != null)
                {
                    Status.AvailabilitySaturday = new AvailabilitySaturdayModel
                    {
                        Available = answer,
                        SaturdayDate = SaturdayDate.Date
                    };
                }
                HasHistoric = true;
            }
            
            return result;
        }
    }
}
