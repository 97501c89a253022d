/*
 * Drives a week-view calendar whose content depends on the active menu. The constructor builds the
 * menu list from the current user's job category, role and time clock type. It picks a default
 * CurrentMenu and sorts the menus by title. BuildCalendar fetches the seven day models for the
 * week around a date from the API call that matches CurrentMenu.Type, marks the selected day and
 * the holidays, and spreads them into the Sunday to Saturday properties. ChangeSelectedDate,
 * NextWeek, PreviousWeek and SetHasDataViewForSelectedDate all read those seven properties, and
 * ChangeSelectedDate also reads the holidays field, so BuildCalendar must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class CalendarViewModel : BaseViewModel
    {
        #region FIELDS

        private int calendarAlertCount;

        private CalendarMenuModel currentMenu;
        private DayModel friday;
        /// <summary>
        /// Holidays of the week last built by BuildCalendar, read again by ChangeSelectedDate.
        /// </summary>
        private List<HolidayPayableModel> holidays;
        private bool isMenuOpen;
        private bool isSelectedDateHoliday;
        private ObservableCollection<CalendarMenuModel> menus;
        private DayModel monday;
        private DayModel saturday;
        private DateTime selectedDate;
        private DayModel sunday;
        private DayModel thursday;
        private DayModel tuesday;

        private DayModel wednesday;

        #endregion FIELDS

        public CalendarViewModel()
        {
            var menuList = new List<CalendarMenuModel>();

            // Compares the raw JobCategory text without regard to case; this test is separate from
            // the JobCategoryIsSite flag used below.
            if (App.CurrentUser.JobCategory.ToLower() == "chantier")
            {
                menuList.Add(new CalendarMenuModel
                {
                    Type = CalendarTypeEnum.HoursWorkedConfirmation,
                    AlertCount = 0,
                    Title = Mobile.Properties.Resources.HoursWorkedConfirmation
                });
            }

            if (App.CurrentUser.JobCategoryIsSite)
            {
                // Only set for site users, as the sum of the two API counters (for example 2
                // Saturday availabilities plus 3 unread dispatches gives 5); other users keep 0.
                CalendarAlertCount = App.ViewModel.NbAvailabilitySaturday + App.ViewModel.NbDispatchNotRead;
                menuList.Add(new CalendarMenuModel
                {
                    Type = CalendarTypeEnum.AvailabilitySaturday,
                    AlertCount = App.ViewModel.NbAvailabilitySaturday,
                    Title = Mobile.Properties.Resources.AvailabilitySaturday
                });
            }

            // When this menu is added it becomes the default, so it takes precedence over the
            // timesheet and pay stub menus below.
            if (App.CurrentUser.JobCategoryIsSite || App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.Superintendent || App.CurrentUser.ForceSuperintendant)
            {
                var scheduleMenu = new CalendarMenuModel
                {
                    Type = CalendarTypeEnum.Schedule,
                    AlertCount = App.ViewModel.NbDispatchNotRead,
                    Title = Mobile.Properties.Resources.Schedule
                };

                menuList.Add(scheduleMenu);
                CurrentMenu = scheduleMenu;
            }

            var mobileSetting = App.DranoLixApiClient.GetMobileSettings().Data;
            if (App.CurrentUser.TimeClockType == TimeClockTypeEnum.WeeklyTimeInterval)
            {
                var timesheetMenu = new CalendarMenuModel
                {
                    Type = CalendarTypeEnum.Timesheet,
                    AlertCount = 0,
                    Title = Mobile.Properties.Resources.Timesheet
                };

                menuList.Add(timesheetMenu);
                // The timesheet becomes the default only when the schedule menu was not added.
                if (CurrentMenu == null)
                {
                    CurrentMenu = timesheetMenu;
                }
            }

            // The pay stub menu is added for every user, so the list is never empty and
            // CurrentMenu is never null after the constructor.
            var payStubMenu = new CalendarMenuModel
            {
                Type = CalendarTypeEnum.PayStub,
                AlertCount = 0,
                Title = Mobile.Properties.Resources.PayStub
            };
            menuList.Add(payStubMenu);
            if (CurrentMenu == null)
            {
                CurrentMenu = payStubMenu;
            }

            // Sorting happens after the default is chosen, so it changes only the display order,
            // which follows the localized titles.
            menuList = menuList.OrderBy(x => x.Title).ToList();
            // Only the last entry after sorting is flagged; index Count - 1 is valid because the
            // pay stub menu is always present.
            menuList[menuList.Count - 1].IsLastItem = true;
            Menus = menuList.ToObservableCollection();
        }

        #region PROPERTIES

        public int CalendarAlertCount
        {
            get => calendarAlertCount;
            set
            {
                calendarAlertCount = value;
                NotifyPropertyChanged(nameof(CalendarAlertCount));
            }
        }

        public CalendarMenuModel CurrentMenu
        {
            get => currentMenu;
            set
            {
                currentMenu = value;
                NotifyPropertyChanged(nameof(CurrentMenu));
            }
        }

        public DayModel Friday
        {
            get => friday;
            set
            {
                friday = value;
                NotifyPropertyChanged(nameof(Friday));
            }
        }

        public bool IsMenuOpen
        {
            get => isMenuOpen;
            set
            {
                isMenuOpen = value;
                NotifyPropertyChanged(nameof(IsMenuOpen));
            }
        }

        public bool IsSelectedDateHoliday
        {
            get => isSelectedDateHoliday;
            set
            {
                isSelectedDateHoliday = value;
                NotifyPropertyChanged(nameof(IsSelectedDateHoliday));
            }
        }

        public ObservableCollection<CalendarMenuModel> Menus
        {
            get => menus;
            set
            {
                menus = value;
                NotifyPropertyChanged(nameof(Menus));
            }
        }

        public DayModel Monday
        {
            get => monday;
            set
            {
                monday = value;
                NotifyPropertyChanged(nameof(Monday));
            }
        }

        public DayModel Saturday
        {
            get => saturday;
            set
            {
                saturday = value;
                NotifyPropertyChanged(nameof(Saturday));
            }
        }

        /// <summary>
        /// The setter only notifies; the IsSelected flags of the day models change only through
        /// ChangeSelectedDate or BuildCalendar.
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                selectedDate = value;
                NotifyPropertyChanged(nameof(SelectedDate));
            }
        }

        public DayModel Sunday
        {
            get => sunday;
            set
            {
                sunday = value;
                NotifyPropertyChanged(nameof(Sunday));
            }
        }

        public DayModel Thursday
        {
            get => thursday;
            set
            {
                thursday = value;
                NotifyPropertyChanged(nameof(Thursday));
            }
        }

        public DayModel Tuesday
        {
            get => tuesday;
            set
            {
                tuesday = value;
                NotifyPropertyChanged(nameof(Tuesday));
            }
        }

        public DayModel Wednesday
        {
            get => wednesday;
            set
            {
                wednesday = value;
                NotifyPropertyChanged(nameof(Wednesday));
            }
        }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Builds the seven day models for the week containing buildingDate. Holidays are loaded
        /// first by the date key of the week's first day. Day data then comes from the endpoint
        /// chosen by CurrentMenu.Type, so CurrentMenu must be set before the call.
        /// </summary>
        public void BuildCalendar(DateTime buildingDate)
        {
            holidays = App.DranoLixApiClient.GetWeeklyHolidayLocalizedFromDateKey(DateTimeHelper.ConvertToDateKey(DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate))).Data.ToList();
            var data = new List<DayModel>();

            switch (CurrentMenu.Type)
            {
                case CalendarTypeEnum.HoursWorkedConfirmation:
                    data = App.DranoLixApiClient.GetHoursWorkedCalendarFromDate(DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate)).Data.ToList();
                    break;

                case CalendarTypeEnum.PayStub:
                    data = App.DranoLixApiClient.GetPaystubCalendarFromDate(DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate)).Data.ToList();
                    break;

                // Timesheet makes no API call: it builds seven local day models, one per
                // consecutive date from the week's first day.
                case CalendarTypeEnum.Timesheet:
                    var firstDate = DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate);
                    for (var i = 0; i < 7; i++)
                    {
                        data.Add(new DayModel(false, false, firstDate.Date.AddDays(i), SelectedDate.Date));
                    }
                    break;

                // Only the week containing today is fetched from the API. Any other week gets
                // seven locally built placeholder days. For example, a buildingDate one week after
                // today falls past lastDayOfWeek and takes the placeholder branch.
                case CalendarTypeEnum.AvailabilitySaturday:
                    var firstDayOfWeek = DateTimeHelper.GetFirstDateOfWeekFromDate(DateTime.Now);
                    var lastDayOfWeek = firstDayOfWeek.AddDays(6);

                    if (buildingDate.Date < firstDayOfWeek.Date || buildingDate.Date > lastDayOfWeek.Date)
                    {
                        firstDayOfWeek = DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate);
                        data = new List<DayModel>();
                        for (var i = 0; i < 7; i++)
                        {
                            data.Add(new DayModel(false, false, firstDayOfWeek.Date.AddDays(i), SelectedDate.Date));
                        }
                    }
                    else
                    {
                        // This endpoint receives buildingDate itself rather than the first date of
                        // its week.
                        data = App.DranoLixApiClient.GetAvailabilitySaturdayCalendarFromDate(buildingDate).Data.ToList();
                    }
                    break;

                case CalendarTypeEnum.Schedule:
                    // Superintendents and their helpers use the role-based endpoint keyed by a
                    // date key; every other user uses the plain date endpoint. The .Value read is
                    // reached only when the role matched one of the two values.
                    if (App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.Superintendent || App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.SuperintendentHelper)
                    {
                        data = App.DranoLixApiClient.GetScheduleCalendarFromEmployeeRoleAndDate((EmployeeRoleEnum)App.CurrentUser.EmployeeRoleId.Value, DateTimeHelper.ConvertToDateKey(DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate))).Data.ToList();
                    }
                    else
                    {
                        data = App.DranoLixApiClient.GetScheduleCalendarFromDate(DateTimeHelper.GetFirstDateOfWeekFromDate(buildingDate)).Data.ToList();
                    }
                    break;
            }

            //set the selected day
            data.ForEach(x =>
            {
                // Only a day whose date equals SelectedDate's date is flagged; if the selected
                // date is outside this week, no day is selected.
                if (x.Date == SelectedDate.Date)
                {
                    x.IsSelected = true;
                }
            });

            //set the holiday at true
            holidays.ForEach(x =>
            {
                // DayOfWeek runs from 0 for Sunday to 6 for Saturday, so the list must be ordered
                // Sunday first; for example, a Monday holiday marks data[1].
                var index = DateTimeHelper.ConvertFromDateKey(x.DateKey).DayOfWeek;

                data[(int)index].IsHoliday = true;
            });

            // Assumes data holds exactly seven days in Sunday-to-Saturday order, matching the
            // holiday indexing above.
            Sunday = data[0];
            Monday = data[1];
            Tuesday = data[2];
            Wednesday = data[3];
            Thursday = data[4];
            Friday = data[5];
            Saturday = data[6];
        }

        /// <summary>
        /// CurrentMenu is set before rebuilding because BuildCalendar picks its endpoint from it;
        /// the week is rebuilt around the current SelectedDate before the menu closes.
        /// </summary>
        public void ChangeCalendarContext(CalendarMenuModel menu)
        {
            CurrentMenu = menu;
            BuildCalendar(SelectedDate);
            IsMenuOpen = false;
        }

        /// <summary>
        /// Does not refetch. It updates the flags of the seven existing day models in place and
        /// checks the holiday list of the last built week, so a date outside that week always reads
        /// as not a holiday.
        /// </summary>
        public void ChangeSelectedDate(DateTime newDate)
        {
            SelectedDate = newDate;
            Sunday.IsSelected = Sunday.Date == newDate.Date;
            Monday.IsSelected = Monday.Date == newDate.Date;
            Tuesday.IsSelected = Tuesday.Date == newDate.Date;
            Wednesday.IsSelected = Wednesday.Date == newDate.Date;
            Thursday.IsSelected = Thursday.Date == newDate.Date;
            Friday.IsSelected = Friday.Date == newDate.Date;
            Saturday.IsSelected = Saturday.Date == newDate.Date;
            IsSelectedDateHoliday = holidays.Exists(x => x.DateKey == DateTimeHelper.ConvertToDateKey(newDate));
        }

        /// <summary>
        /// Anchors on the displayed Sunday's date, so each call moves exactly one week;
        /// SelectedDate is unchanged, so no day is selected unless it falls in the new week.
        /// </summary>
        public void NextWeek() => BuildCalendar(Sunday.Date.AddDays(7));

        public void PreviousWeek() => BuildCalendar(Sunday.Date.AddDays(-7));

        /// <summary>
        /// List.Find returns null when no menu of this type exists for the user; the calendar is
        /// not rebuilt here.
        /// </summary>
        public void SetCurrentMenu(CalendarTypeEnum type)
        {
            CurrentMenu = Menus.ToList().Find(x => x.Type == type);
        }

        /// <summary>
        /// Marks the data of the currently selected day as viewed
        /// </summary>
        public void SetHasDataViewForSelectedDate()
        {
            // The day to replace is chosen by the selected date's weekday only. Replacing the
            // property, rather than editing it, raises its change notification. The new model
            // carries over only HasData, Date and IsSelected and forces HasDataNotView to false.
            switch (selectedDate.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    Sunday = BuildDayModel(hasData: Sunday.HasData, hasDataNotView: false, date: Sunday.Date, isSelected: Sunday.IsSelected);
                    break;

                case DayOfWeek.Monday:
                    Monday = BuildDayModel(hasData: Monday.HasData, hasDataNotView: false, date: Monday.Date, isSelected: Monday.IsSelected);
                    break;

                case DayOfWeek.Tuesday:
                    Tuesday = BuildDayModel(hasData: Tuesday.HasData, hasDataNotView: false, date: Tuesday.Date, isSelected: Tuesday.IsSelected);
                    break;

                case DayOfWeek.Wednesday:
                    Wednesday = BuildDayModel(hasData: Wednesday.HasData, hasDataNotView: false, date: Wednesday.Date, isSelected: Wednesday.IsSelected);
                    break;

                case DayOfWeek.Thursday:
                    Thursday = BuildDayModel(hasData: Thursday.HasData, hasDataNotView: false, date: Thursday.Date, isSelected: Thursday.IsSelected);
                    break;

                case DayOfWeek.Friday:
                    Friday = BuildDayModel(hasData: Friday.HasData, hasDataNotView: false, date: Friday.Date, isSelected: Friday.IsSelected);
                    break;

                case DayOfWeek.Saturday:
                    Saturday = BuildDayModel(hasData: Saturday.HasData, hasDataNotView: false, date: Saturday.Date, isSelected: Saturday.IsSelected);
                    break;
            }
        }

        /// <summary>
        /// Sets only these four members on the new day model; every other member keeps the DayModel
        /// default.
        /// </summary>
        private DayModel BuildDayModel(bool hasData, bool hasDataNotView, DateTime date, bool isSelected) => new DayModel
        {
            Date = date,
            HasDataNotView = hasDataNotView,
            HasData = hasData,
            IsSelected = isSelected
        };

        #endregion METHODS
    }
}
