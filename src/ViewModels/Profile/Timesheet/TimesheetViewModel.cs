/*
 * Backs the timesheet screen for one selected day. It loads that day's timesheet, entries, week
 * totals, holidays and bank balance from App.DranoLixApiClient and exposes them as
 * change-notifying properties for binding. The Entry* properties hold the entry form:
 * GetTimesheetDetailModelToSave turns them into a detail model, and HasOverlaps checks them
 * against the day's other entries. GetTimesheetWeekFromDate must run before the banked-time flow.
 * PrepareHoursBankedTime clears the flow, repeated CalculateHoursPayable calls move hours between
 * payable time and the bank, and SaveBankedTime keeps the result while BankedTimeOnClosed undoes
 * it unless it was saved. SendForApproval then sends the stored bank difference and payable total.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Views.Profile.Calendar;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Syncfusion.DataSource.Extensions;
using System.Globalization;

namespace Pelberia.Mobile.ViewModels.Profile.Timesheet
{
    public class TimesheetViewModel : BaseViewModel, ICalendarViewModel
    {
        /// <summary>
        /// Fixed at construction. Every date key this class sends is derived from it, so showing
        /// another day needs a new instance.
        /// </summary>
        public readonly DateTime SelectedDate;
        /// <summary>
        /// Holidays of the whole week containing SelectedDate, loaded once in the constructor. A
        /// non-empty list lowers the overtime threshold in CalculateHoursPayable from 40 to 32
        /// hours and marks days in GetTimesheetWeekFromDate.
        /// </summary>
        private readonly List<HolidayPayableModel> holidays;
        /// <summary>
        /// Timesheet record for the selected date, read once in the constructor. Its Status chooses
        /// where the payable total comes from, and its Id keys SavePayrollNotes.
        /// </summary>
        private readonly TimesheetModel timesheet;

        /// <summary>
        /// Running sum of the hours moved out of payable time by CalculateHoursPayable. A positive
        /// value sends hours to the bank and a negative one pays bank hours out.
        /// CleanHoursBankedTime sets it back to zero.
        /// </summary>
        private double bankedTimeDifference;
        private bool canEdit;
        private bool canShowBankedTime;
        private ObservableCollection<TimesheetDetailModel> details;
        private int entryId;
        private string entryIn;
        private int entryMode;
        private string entryOut;
        private string entryProjectCode;
        private string entryProjectName;
        private string entrySearch;
        private string entryTask;
        private string entryTotal;
        private decimal entryTotalBank;
        private decimal entryTotalPayable;
        private decimal entryTotalSick;
        private decimal entryTotalVacation;
        private TimesheetGlobalWeekModel globalWeek;
        private string helpText;
        private HolidayPayableModel holidayPayable;
        private bool isNewEntry;
        private string payrollNotes;
        private double realDifferenceBankedTime;
        private double realTotalBankedTime;
        private bool resetTimeNumericPad;
        private List<ProjectModel> resultList;
        private bool searchPanelVisible;
        private bool showNumericPad;
        private bool telework;
        private string totalBankedRemainingStringDecimalPart;
        private string totalBankedRemainingStringIntegerPart;
        private double totalHoursBanked;
        private double totalHoursPayable;
        /// <summary>
        /// Week totals in hours, kept as plain fields without change notification; the screen sees
        /// them only through GlobalWeek strings and TotalHoursPayable.
        /// </summary>
        private double totalPayable;
        private double totalWorked;
        private string weekText;
        private string workedTime;

        /// <summary>
        /// Makes blocking API reads and uses each .Data result directly, so construction waits on
        /// every call.
        /// </summary>
        public TimesheetViewModel(DateTime selectedDate)
        {
            SelectedDate = selectedDate;
            // Format "m" is the culture's month-and-day pattern, here in the user's chosen
            // language.
            SelectedDateText = selectedDate.ToString("m", new CultureInfo(App.GlobalOptions.UserLanguage));
            // Resource keys follow (int)DayOfWeek, so Sunday looks up DayOfWeek0 and Saturday
            // DayOfWeek6.
            CurrentDayEditing = Resources.ResourceManager.GetString("DayOfWeek" + (int)selectedDate.DayOfWeek, Resources.Culture);
            EntryIn = string.Empty;
            EntryOut = string.Empty;
            TimesheetModel local = App.DranoLixApiClient.GetTimesheetFromDate(selectedDate.ConvertToDateKey()).Data;
            timesheet = local;
            // Editing is open only while the block-edit deadline is still in the future and the
            // status is InProgress; any other status or a passed deadline makes the sheet
            // read-only.
            CanEdit = local.DateTimeBlockEdit > DateTime.Now && local.Status == ApprobationStatusEnum.InProgress;
            // Banked time shows only to users who have a bank, and only while the sheet is
            // editable.
            CanShowBankedTime = App.CurrentUser.HasBankedTime && CanEdit;
            PayrollNotes = local.Note;
            Status = local.Status;
            IsProjectManager = false;
            // Current bank balance in hours; RealTotalBankedTime starts from and returns to this
            // value.
            TotalHoursBanked = App.DranoLixApiClient.GetTotalBankedTime().Data;
            // Holidays are requested for the week's first date, so the list covers the whole week
            // and not just the selected day.
            holidays = App.DranoLixApiClient.GetWeeklyHolidayLocalizedFromDateKey(selectedDate.GetFirstDateOfWeekFromDate().ConvertToDateKey()).Data.ToList();
        }

        public double BankedTimeDifference
        {
            get
            {
                return bankedTimeDifference;
            }
            set
            {
                bankedTimeDifference = value;
                // Like every hand-written setter in this class, it notifies even when the value is
                // unchanged.
                NotifyPropertyChanged("BankedTimeDifference");
            }
        }

        public CalendarPage CalendarPage { get; set; }

        public bool CanEdit
        {
            get
            {
                return canEdit;
            }
            set
            {
                canEdit = value;
                NotifyPropertyChanged("CanEdit");
            }
        }

        public bool CanShowBankedTime
        {
            get
            {
                return canShowBankedTime;
            }
            set
            {
                canShowBankedTime = value;
                NotifyPropertyChanged("CanShowBankedTime");
            }
        }

        public string CurrentDayEditing { get; }

        public ObservableCollection<TimesheetDetailModel> Details
        {
            get
            {
                return details;
            }
            set
            {
                details = value;
                NotifyPropertyChanged("Details");
            }
        }

        public ICommand DoneCommand { get; set; }

        public int EntryId
        {
            get
            {
                return entryId;
            }
            set
            {
                entryId = value;
                NotifyPropertyChanged("EntryId");
            }
        }

        public string EntryIn
        {
            get
            {
                return entryIn;
            }
            set
            {
                entryIn = value;
                NotifyPropertyChanged("EntryIn");
            }
        }

        public int EntryMode
        {
            get
            {
                return entryMode;
            }
            set
            {
                entryMode = value;
                NotifyPropertyChanged("EntryMode");
            }
        }

        public string EntryOut
        {
            get
            {
                return entryOut;
            }
            set
            {
                entryOut = value;
                NotifyPropertyChanged("EntryOut");
            }
        }

        public string EntryProjectCode
        {
            get
            {
                return entryProjectCode;
            }
            set
            {
                entryProjectCode = value;
                NotifyPropertyChanged("EntryProjectCode");
            }
        }

        public string EntryProjectName
        {
            get
            {
                return entryProjectName;
            }
            set
            {
                entryProjectName = value;
                NotifyPropertyChanged("EntryProjectName");
            }
        }

        public string EntrySearch
        {
            get
            {
                return entrySearch;
            }
            set
            {
                entrySearch = value;
                NotifyPropertyChanged("EntrySearch");
            }
        }

        public string EntryTask
        {
            get
            {
                return entryTask;
            }
            set
            {
                entryTask = value;
                NotifyPropertyChanged("EntryTask");
            }
        }

        public string EntryTotal
        {
            get
            {
                return entryTotal;
            }
            set
            {
                entryTotal = value;
                NotifyPropertyChanged("EntryTotal");
            }
        }

        public decimal EntryTotalBank
        {
            get
            {
                return entryTotalBank;
            }
            set
            {
                entryTotalBank = value;
                NotifyPropertyChanged("EntryTotalBank");
            }
        }

        public decimal EntryTotalPayable
        {
            get
            {
                return entryTotalPayable;
            }
            set
            {
                entryTotalPayable = value;
                NotifyPropertyChanged("EntryTotalPayable");
            }
        }

        public decimal EntryTotalSick
        {
            get
            {
                return entryTotalSick;
            }
            set
            {
                entryTotalSick = value;
                NotifyPropertyChanged("EntryTotalSick");
            }
        }

        public decimal EntryTotalVacation
        {
            get
            {
                return entryTotalVacation;
            }
            set
            {
                entryTotalVacation = value;
                NotifyPropertyChanged("EntryTotalVacation");
            }
        }

        public TimesheetGlobalWeekModel GlobalWeek
        {
            get
            {
                return globalWeek;
            }
            set
            {
                globalWeek = value;
                NotifyPropertyChanged("GlobalWeek");
            }
        }

        /// <summary>
        /// Set by SaveBankedTime and cleared by GetTimesheetWeekFromDate. While it is true,
        /// PrepareHoursBankedTime and BankedTimeOnClosed leave the banked-time figures alone.
        /// </summary>
        public bool HasSaveBankedTime { get; set; }

        public bool HasSentToPayroll { get; set; }

        public string HelpText
        {
            get
            {
                return helpText;
            }
            set
            {
                helpText = value;
                NotifyPropertyChanged("HelpText");
            }
        }

        public HolidayPayableModel HolidayPayable
        {
            get
            {
                return holidayPayable;
            }
            set
            {
                holidayPayable = value;
                NotifyPropertyChanged("HolidayPayable");
            }
        }

        public bool IsBankedTimeValid
        {
            get
            {
                // True when both sides agree: no bank difference with payable equal to worked, or
                // a non-zero difference with payable different from worked. Example: worked 42,
                // payable 40 and difference 3 give true; worked 42, payable 42 and difference 3
                // give false.
                return (RealDifferenceBankedTime == 0.0) == ((totalWorked == totalPayable));
            }
        }

        public bool IsNewEntry
        {
            get
            {
                return isNewEntry;
            }
            set
            {
                isNewEntry = value;
                NotifyPropertyChanged("IsNewEntry");
            }
        }

        public bool IsProjectManager { get; set; }

        public ICommand NumericPadNumberTappedCommand { get; set; }

        public ICommand NumericPadPopupNumberTappedCommand { get; set; }

        public string PayrollNotes
        {
            get
            {
                return payrollNotes;
            }
            set
            {
                payrollNotes = value;
                NotifyPropertyChanged("PayrollNotes");
            }
        }

        public List<ProjectModel> Projects { get; set; }

        public double RealDifferenceBankedTime
        {
            get
            {
                return realDifferenceBankedTime;
            }
            set
            {
                realDifferenceBankedTime = value;
                NotifyPropertyChanged("RealDifferenceBankedTime");
            }
        }

        public double RealTotalBankedTime
        {
            get
            {
                return realTotalBankedTime;
            }
            set
            {
                realTotalBankedTime = value;
                NotifyPropertyChanged("RealTotalBankedTime");
            }
        }

        public bool ResetTimeNumericPad
        {
            get
            {
                return resetTimeNumericPad;
            }
            set
            {
                resetTimeNumericPad = value;
                NotifyPropertyChanged("ResetTimeNumericPad");
            }
        }

        public List<ProjectModel> ResultList
        {
            get
            {
                return resultList;
            }
            set
            {
                resultList = value;
                NotifyPropertyChanged("ResultList");
            }
        }

        public bool SearchPanelVisible
        {
            get
            {
                return searchPanelVisible;
            }
            set
            {
                searchPanelVisible = value;
                NotifyPropertyChanged("SearchPanelVisible");
            }
        }

        public string SelectedDateText { get; }

        public bool ShowNumericPad
        {
            get
            {
                return showNumericPad;
            }
            set
            {
                showNumericPad = value;
                NotifyPropertyChanged("ShowNumericPad");
            }
        }

        /// <summary>
        /// Copied from the timesheet once in the constructor; it does not notify, and nothing in
        /// this class changes it later.
        /// </summary>
        public ApprobationStatusEnum Status { get; set; }

        public bool Telework
        {
            get
            {
                return telework;
            }
            set
            {
                telework = value;
                NotifyPropertyChanged("Telework");
            }
        }

        public string TotalBankedRemainingStringDecimalPart
        {
            get
            {
                return totalBankedRemainingStringDecimalPart;
            }
            set
            {
                totalBankedRemainingStringDecimalPart = value;
                NotifyPropertyChanged("TotalBankedRemainingStringDecimalPart");
            }
        }

        public string TotalBankedRemainingStringIntegerPart
        {
            get
            {
                return totalBankedRemainingStringIntegerPart;
            }
            set
            {
                totalBankedRemainingStringIntegerPart = value;
                NotifyPropertyChanged("TotalBankedRemainingStringIntegerPart");
            }
        }

        public double TotalHoursBanked
        {
            get
            {
                return totalHoursBanked;
            }
            set
            {
                totalHoursBanked = value;
                NotifyPropertyChanged("TotalHoursBanked");
            }
        }

        public double TotalHoursPayable
        {
            get
            {
                return totalHoursPayable;
            }
            set
            {
                totalHoursPayable = value;
                NotifyPropertyChanged("TotalHoursPayable");
            }
        }

        public string WeekText
        {
            get
            {
                return weekText;
            }
            set
            {
                weekText = value;
                NotifyPropertyChanged("WeekText");
            }
        }

        public string WorkedTime
        {
            get
            {
                return workedTime;
            }
            set
            {
                workedTime = value;
                NotifyPropertyChanged("WorkedTime");
            }
        }

        /// <summary>
        /// Called on close. Without a prior SaveBankedTime, it undoes every change
        /// CalculateHoursPayable made, including totalPayable and the week's payable string.
        /// </summary>
        public void BankedTimeOnClosed()
        {
            if (!HasSaveBankedTime)
            {
                ResetHoursBankedTime();
            }
        }

        /// <summary>
        /// Adds time hours to the banked difference and recomputes the payable and bank figures. A
        /// step that would make payable hours negative is ignored and leaves every value as it was.
        /// Example with no holidays: worked 44, difference 0 and time 4 give payable 40. Worked
        /// hours then weigh 40 + 4 × 1.5 = 46 against 40 payable, so the real bank difference is 6
        /// and the bank grows by 6.
        /// </summary>
        public void CalculateHoursPayable(double time)
        {
            double num = BankedTimeDifference + time;
            // Payable is worked minus the banked difference. When the difference is negative,
            // payable exceeds worked and draws hours from the bank.
            double val = totalWorked + num * -1.0;
            if (val < 0.0)
            {
                return;
            }
            BankedTimeDifference = num;
            TotalBankedRemainingStringIntegerPart = GetTimePartToString(BankedTimeDifference, true);
            TotalBankedRemainingStringDecimalPart = GetTimePartToString(BankedTimeDifference, false);
            totalPayable = val;
            TotalHoursPayable = totalPayable.RoundTimeTo15minutes();
            // Hours above the threshold count one and a half times. The threshold is 32 in a week
            // with any holiday and 40 otherwise. The bank gets weighted worked hours minus
            // weighted payable hours.
            if (holidays.Count > 0)
            {
                RealDifferenceBankedTime = (totalWorked > 32.0 ? (totalWorked - 32.0) * 1.5 + 32.0 : totalWorked) - (totalPayable > 32.0 ? (totalPayable - 32.0) * 1.5 + 32.0 : totalPayable);
            }
            else
            {
                RealDifferenceBankedTime = (totalWorked > 40.0 ? (totalWorked - 40.0) * 1.5 + 40.0 : totalWorked) - (totalPayable > 40.0 ? (totalPayable - 40.0) * 1.5 + 40.0 : totalPayable);
            }
            // Rounded before the next line reads the backing field, so the bank total is built
            // from the rounded difference.
            RealDifferenceBankedTime = RealDifferenceBankedTime.RoundTimeTo15minutes();
            // Subtracting the difference times -1 adds it to the bank balance, so a negative
            // difference lowers the balance.
            RealTotalBankedTime = (TotalHoursBanked - realDifferenceBankedTime * -1.0).RoundTimeTo15minutes();
        }

        /// <summary>
        /// Sums each entry's out time minus in time and shows the result as hh:mm by cutting the
        /// seconds from TimeSpan's hh:mm:ss text. Example: entries 08:00–12:00 and 13:00–17:30 give
        /// 08:30:00, shown as 08:30. Details must already be loaded by ItemSourceRefresh.
        /// </summary>
        public void CalculateHoursWorked()
        {
            // No entries gives 00:00 straight away, without summing.
            if (Details.Count == 0)
            {
                WorkedTime = "00:00";
                return;
            }

            TimeSpan timeSpan = new TimeSpan(0L);
            Details.ForEach(delegate (TimesheetDetailModel x)
            {
                timeSpan += x.TimeAltKeyOut.ConvertTimeAltKeyToTimeSpan().Subtract(x.TimeAltKeyIn.ConvertTimeAltKeyToTimeSpan());
            });
            WorkedTime = timeSpan.ToString().Remove(5);
        }
        
        /// <summary>
        /// Resets the entry form. EntryId returns to 0, which GetTimesheetDetailModelToSave copies
        /// into the next model's Id. The project name becomes the choose-a-project prompt.
        /// </summary>
        public void ClearEntries()
        {
            EntryIn = string.Empty;
            EntryOut = string.Empty;
            EntryTask = string.Empty;
            Telework = false;
            EntryId = 0;
            EntryProjectName = Resources.PleaseChooseAProject;
        }

        /// <summary>
        /// Removes the entry only from the local collection and refreshes the worked total; this
        /// method makes no API call.
        /// </summary>
        public void DeleteTimesheetDetail(TimesheetDetailModel detail)
        {
            Details.Remove(detail);
            CalculateHoursWorked();
        }

        /// <summary>
        /// Builds the entry to save from the form fields. EntryIn and EntryOut text are converted
        /// to time keys here, so they must be in a format ConvertTimeStringToTimeAltKey accepts.
        /// </summary>
        public TimesheetDetailModel GetTimesheetDetailModelToSave()
        {
            return new TimesheetDetailModel
            {
                DateKey = SelectedDate.ConvertToDateKey(),
                TimeAltKeyIn = EntryIn.ConvertTimeStringToTimeAltKey(),
                TimeAltKeyOut = EntryOut.ConvertTimeStringToTimeAltKey(),
                Task = EntryTask,
                Telework = Telework,
                ProjectCode = EntryProjectCode,
                Id = EntryId
            };
        }

        /// <summary>
        /// Rebuilds the week summary from the API and resets HasSaveBankedTime, so any saved
        /// banked-time adjustment in this instance is forgotten. Days are placed by weekday with
        /// Sunday at index 0, so GlobalWeek.Days needs seven slots. Example: day totals adding up
        /// to 2430 minutes give 40.5 worked hours.
        /// </summary>
        public void GetTimesheetWeekFromDate()
        {
            HasSaveBankedTime = false;
            List<TimesheetWeekModel> list = App.DranoLixApiClient.GetTimesheetWeekFromDate(SelectedDate.ConvertToDateKey()).Data.ToList();
            int totalMinutes = 0;
            TimesheetGlobalWeekModel localGlobalWeek = new TimesheetGlobalWeekModel();
            list.OrderBy((TimesheetWeekModel x) => x.DateKey).ToList().ForEach(delegate (TimesheetWeekModel x)
            {
                int index = (int)x.DateKey.ConvertFromDateKey().DayOfWeek;
                totalMinutes += x.Total.ConvertStringToMinutes();
                // DayTotal keeps the API's text total for display, while the minutes feed the week
                // sum.
                localGlobalWeek.Days[index].DayTotal = x.Total;
                localGlobalWeek.Days[index].HasHoliday = holidays.Exists((HolidayPayableModel h) => h.DateKey == x.DateKey);
            });
            totalWorked = (totalMinutes / 60d).RoundTimeTo15minutes();
            localGlobalWeek.TotalWorked = ((decimal)totalWorked).ConvertDecimalToString();
            // A sheet no longer InProgress shows the payable total stored on the server, or 0 when
            // none is stored. An open sheet starts with payable equal to worked, and that value is
            // kept in totalPayable for banking and sending.
            if (timesheet.Status != ApprobationStatusEnum.InProgress)
            {
                localGlobalWeek.TotalPayableString = timesheet.TotalPayable.GetValueOrDefault().ConvertDecimalToString();
            }
            else
            {
                double value = totalWorked.RoundTimeTo15minutes();
                localGlobalWeek.TotalPayableString = value.ConvertDoubleToString();
                totalPayable = value;
            }
            GlobalWeek = localGlobalWeek;
            // The week label runs from the week's first date to six days later, each part shown as
            // a weekday name and a month-day in Resources.Culture.
            DateTime firstDateOfWeekFromDate = SelectedDate.GetFirstDateOfWeekFromDate();
            DateTime dateTime = firstDateOfWeekFromDate.AddDays(6.0);
            WeekText = Resources.ResourceManager.GetString("DayOfWeek" + (int)firstDateOfWeekFromDate.DayOfWeek, Resources.Culture) + " " + firstDateOfWeekFromDate.ToString("m", Resources.Culture) + " - " + Resources.ResourceManager.GetString("DayOfWeek" + (int)dateTime.DayOfWeek, Resources.Culture) + " " + dateTime.ToString("m", Resources.Culture);
        }
        /// <summary>
        /// Checks the form's in and out times against every entry of the day except the one whose
        /// Id equals EntryId, so an edited entry is not compared with its own saved copy. Any
        /// single clash makes the result true.
        /// </summary>
        public bool HasOverlaps()
        {
            bool hasOverlap = false;
            Details.ToList().FindAll((TimesheetDetailModel x) => x.Id != EntryId).ForEach(x =>
            {
                if (HasOverlap(EntryIn.ConvertTimeStringToTimeAltKey(), EntryOut.ConvertTimeStringToTimeAltKey(), x.TimeAltKeyIn, x.TimeAltKeyOut))
                {
                    hasOverlap = true;
                }
            });
            return hasOverlap;
        }
        /// <summary>
        /// Reloads the day's entries and holiday, then recomputes the worked total. The project
        /// list that LoadResults filters is fetched only when EmployeeRoleId is 5.
        /// </summary>
        public void ItemSourceRefresh()
        {
            Details = App.DranoLixApiClient.GetTimesheetDetailFromDate(SelectedDate.ConvertToDateKey()).Data.ToObservableCollection();
            if (App.CurrentUser.EmployeeRoleId == 5)
            {
                Projects = App.DranoLixApiClient.GetAllProjectsTimesheet().Data.ToList();
            }
            HolidayPayable = App.DranoLixApiClient.GetHolidayLocalizedFromDateKey(SelectedDate.ConvertToDateKey()).Data;
            CalculateHoursWorked();
        }

        /// <summary>
        /// Matches the project code case-sensitively and the project name case-insensitively.
        /// Example: the query "ab" does not match code "AB12" but does match name "Lab Work". It
        /// filters Projects, so ItemSourceRefresh must have loaded that list first.
        /// </summary>
        public List<ProjectModel> LoadResults(string searchQuery)
        {
            ResultList = Projects.FindAll((ProjectModel x) => x.ProjectCode.Contains(searchQuery) || x.Name.ToLower().Contains(searchQuery.ToLower()));
            return ResultList;
        }

        /// <summary>
        /// Clears the banked-time figures before adjusting starts, unless an adjustment was already
        /// saved. Unlike ResetHoursBankedTime, it leaves totalPayable and the week's payable string
        /// as they are.
        /// </summary>
        public void PrepareHoursBankedTime()
        {
            if (!HasSaveBankedTime)
            {
                CleanHoursBankedTime();
            }
        }

        public void ReduceAlertCount()
        {
        }

        /// <summary>
        /// Undoes banking completely by setting payable back to worked and showing it in
        /// GlobalWeek. GlobalWeek must already be set by GetTimesheetWeekFromDate.
        /// </summary>
        public void ResetHoursBankedTime()
        {
            totalPayable = totalWorked.RoundTimeTo15minutes();
            GlobalWeek.TotalPayableString = totalPayable.ConvertDoubleToString();
            CleanHoursBankedTime();
        }

        /// <summary>
        /// Keeps the current adjustment: the week's payable string shows the rounded
        /// TotalHoursPayable, and the flag blocks later clean or reset calls. Nothing is sent to
        /// the API here.
        /// </summary>
        public void SaveBankedTime()
        {
            GlobalWeek.TotalPayableString = TotalHoursPayable.ConvertDoubleToString();
            HasSaveBankedTime = true;
        }

        /// <summary>
        /// Saves the current PayrollNotes against the timesheet Id read in the constructor; returns
        /// true only for Result.Success.
        /// </summary>
        public bool SavePayrollNotes()
        {
            return App.DranoLixApiClient.SavePayrollNotes(timesheet.Id, PayrollNotes).Result == Result.Success;
        }

        /// <summary>
        /// Sends the date key with the backing fields realDifferenceBankedTime and totalPayable,
        /// that is, whatever CalculateHoursPayable or GetTimesheetWeekFromDate last stored. Returns
        /// true only for Result.Success.
        /// </summary>
        public bool SendForApproval()
        {
            return App.DranoLixApiClient.SendTimesheetToPayroll(SelectedDate.ConvertToDateKey(), realDifferenceBankedTime, totalPayable).Result == Result.Success;
        }

        /// <summary>
        /// Zeroes the banked difference and its display, restores the bank total to the loaded
        /// balance, and shows payable equal to worked. It does not change the totalPayable field.
        /// </summary>
        public void CleanHoursBankedTime()
        {
            BankedTimeDifference = 0.0;
            TotalBankedRemainingStringIntegerPart = "00";
            TotalBankedRemainingStringDecimalPart = "00";
            RealDifferenceBankedTime = BankedTimeDifference;
            RealTotalBankedTime = TotalHoursBanked;
            TotalHoursPayable = totalWorked.RoundTimeTo15minutes();
        }

        /// <summary>
        /// Splits hours into display parts. For -2.75 the integer part is "-02" and the fraction
        /// part is |-0.75 × 60| = "45". The Abs is needed because % keeps the sign of a negative
        /// value.
        /// </summary>
        private string GetTimePartToString(double time, bool isIntegerPart)
        {
            if (isIntegerPart)
            {
                return ((time < 0.0) ? "-" : "") + ((int)Math.Abs(time)).ToString().PadLeft(2, '0');
            }
            return Math.Abs(time % 1.0 * 60.0).ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
        }
        
        /// <summary>
        /// Intervals are half-open, so ranges that only touch do not overlap: 9:00–12:00 against
        /// 12:00–13:00 fails 12 &lt; 12 and returns false.
        /// </summary>
        private bool HasOverlap(int startA, int endA, int startB, int endB)
        {
            return startA < endB && startB < endA;
        }
    }
}
