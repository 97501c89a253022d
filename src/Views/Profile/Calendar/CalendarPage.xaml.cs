/*
 * Drives a calendar screen. The constructor picks a menu and a selected date, and has the view
 * model build the calendar. RefreshData then replaces the content area with one view for the
 * current menu type and asks that view's binding context to reload. Every tap handler shares the
 * isTapped flag, so a tap is ignored while another handler is still running. Each content view is
 * built with this page, and the page exposes SetIsBusy and ReduceAlertCount publicly.
 */
using System;
using System.Linq;
using Pelberia.Mobile.Converters;
using Pelberia.Mobile.Controls.Profile.AvailabilitySaturday;
using Pelberia.Mobile.Controls.Profile.HoursWorkedConfirmation;
using Pelberia.Mobile.Controls.Profile.Paystub;
using Pelberia.Mobile.Controls.Profile.Schedule;
using Pelberia.Mobile.Controls.Profile.Timesheet;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage
    {
        /// <summary>
        /// One view model instance serves as the BindingContext, and every handler below changes
        /// it.
        /// </summary>
        private readonly CalendarViewModel viewModel = new CalendarViewModel();
        /// <summary>
        /// Guards against re-entry for all tap handlers. Synchronous handlers set and clear it
        /// within one call, so it only blocks for the length of that call.
        /// </summary>
        private bool isTapped;

        /// <summary>
        /// A type of None keeps the view model's default menu, and a null date falls back to the
        /// current time.
        /// </summary>
        public CalendarPage(CalendarTypeEnum type = CalendarTypeEnum.None, DateTime? date = null)
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(menuLayout, LoadDataTemplate());

            BindingContext = viewModel;

            if (type != CalendarTypeEnum.None)
            {
                viewModel.SetCurrentMenu(type);
            }

            // SelectedDate and the calendar build use the same fallback, so the highlighted day
            // matches the built range.
            viewModel.SelectedDate = date ?? DateTime.Now;
            viewModel.BuildCalendar(date ?? DateTime.Now);

            // Runs after SetCurrentMenu because RefreshData switches on CurrentMenu.Type.
            RefreshData();
        }

        /// <summary>
        /// Decrements the page's and the app's alert counters for one calendar type. hasDataNotView
        /// is read only in the Schedule branch.
        /// </summary>
        public void ReduceAlertCount(CalendarTypeEnum type, bool hasDataNotView = false)
        {
            int menuIndex;

            switch (type)
            {
                case CalendarTypeEnum.None:
                    viewModel.CalendarAlertCount--;
                    break;
                case CalendarTypeEnum.PayStub:
                    viewModel.CalendarAlertCount--;
                    break;
                case CalendarTypeEnum.HoursWorkedConfirmation:
                    viewModel.CalendarAlertCount--;
                    break;
                case CalendarTypeEnum.Timesheet:
                    viewModel.CalendarAlertCount--;
                    break;
                case CalendarTypeEnum.AvailabilitySaturday:
                    viewModel.CalendarAlertCount--;

                    // Expects Menus to hold an entry of this type, because the index found here is
                    // used directly.
                    menuIndex = viewModel.Menus.ToList().FindIndex(x => x.Type == type);
                    viewModel.Menus[menuIndex].AlertCount--;

                    viewModel.Saturday.HasDataNotView = false;

                    // Runs the converter by hand to update the icon text right after
                    // HasDataNotView is cleared.
                    lblSaturdayIcon.Text = new CalendarAlertConverter().Convert(viewModel.Saturday, null, null, null).ToString();

                    App.ViewModel.NbAvailabilitySaturday--;
                    break;
                case CalendarTypeEnum.Schedule:
                    menuIndex = viewModel.Menus.ToList().FindIndex(x => x.Type == type);

                    // Counts only dates from today through seven days ahead, inclusive. If today
                    // is day 10, selected days 10 through 17 decrement the counters and day 18
                    // does not.
                    if (viewModel.SelectedDate.Date >= DateTime.Now.Date &&
                        viewModel.SelectedDate.Date <= DateTime.Now.Date.AddDays(7))
                    {
                        viewModel.CalendarAlertCount--;
                        viewModel.Menus[menuIndex].AlertCount--;
                        App.ViewModel.NbDispatchNotRead--;
                    }

                    // Unless the caller says data is still unviewed, the selected date is marked
                    // as viewed.
                    if (!hasDataNotView) viewModel.SetHasDataViewForSelectedDate();
                    break;
                default:
                    // Any enum value not handled above is rejected.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public void SetIsBusy(bool isBusy)
        {
            aiLayout.IsVisible = isBusy;
        }

        private void CloseMenu_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            viewModel.IsMenuOpen = false;

            isTapped = false;
        }

        private void Day_OnTapped(object sender, EventArgs e)
        {
            // Ignores taps whose parameter is not a DayModel.
            if (e is not TappedEventArgs t || t.Parameter is not DayModel dayModel)
            {
                return;
            }

            if (isTapped)
            {
                return;
            }

            // Tapping the day that is already selected does nothing, so the content is not
            // rebuilt.
            if (dayModel.IsSelected)
            {
                return;
            }

            isTapped = true;

            viewModel.ChangeSelectedDate(dayModel.Date);
            RefreshData();

            isTapped = false;
        }

        private void Menu_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            viewModel.IsMenuOpen = true;

            isTapped = false;
        }

        private void MenuSelection_OnTapped(object sender, EventArgs e)
        {
            if (e is not TappedEventArgs t || t.Parameter is not CalendarMenuModel menuModel)
            {
                return;
            }

            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Switches the menu first, so RefreshData builds the view for the new type.
            viewModel.ChangeCalendarContext(menuModel);
            RefreshData();

            isTapped = false;
        }

        private void NextWeek_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Only moves the week. The content stays tied to the current SelectedDate, so
            // RefreshData is not called.
            viewModel.NextWeek();

            isTapped = false;
        }

        private void PreviousWeek_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            viewModel.PreviousWeek();

            isTapped = false;
        }

        private void RefreshData()
        {
            // The busy indicator shows at once, before the queued main-thread work runs.
            SetIsBusy(true);

            Device.BeginInvokeOnMainThread(() =>
            {
                // Clearing first leaves the new view as the only child, which the reload call
                // below reads as Children[0].
                stackLayoutContent.Children.Clear();

                // Each of the five handled types adds exactly one view built for SelectedDate and
                // this page.
                switch (viewModel.CurrentMenu.Type)
                {
                    case CalendarTypeEnum.HoursWorkedConfirmation:
                        stackLayoutContent.Children.Add(new HoursWorkedConfirmationView(viewModel.SelectedDate, this));
                        break;
                    case CalendarTypeEnum.PayStub:
                        stackLayoutContent.Children.Add(new PaystubView(viewModel.SelectedDate, this));
                        break;
                    case CalendarTypeEnum.Timesheet:
                        stackLayoutContent.Children.Add(new TimesheetView(viewModel.SelectedDate, this));
                        break;
                    case CalendarTypeEnum.AvailabilitySaturday:
                        stackLayoutContent.Children.Add(new AvailabilitySaturdayView(viewModel.SelectedDate, this));
                        break;
                    case CalendarTypeEnum.Schedule:
                        stackLayoutContent.Children.Add(new ScheduleView(viewModel.SelectedDate, this, false));
                        break;
                }

                ((ICalendarViewModel)((ContentView)stackLayoutContent.Children[0]).BindingContext).ItemSourceRefresh();

                // Hidden inside the same callback, after the child's reload call returns.
                SetIsBusy(false);
            });
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // isTapped stays true for the whole await, so other taps are ignored while the modal
            // closes.
            await Navigation.PopModalAsync();

            isTapped = false;
        }
    }
}
