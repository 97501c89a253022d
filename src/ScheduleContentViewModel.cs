using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using Pelberia.Mobile.Views.Profile.Calendar;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    /// <summary>
    /// Schedule content view model
    /// </summary>
    public class ScheduleContentViewModel : BaseViewModel, ICalendarViewModel
    {
        #region Fields

        /// <summary>
        /// Every API lookup and date in this view model derives from this key.
        /// </summary>
        public readonly int SelectedDateKey;

        private string absenceDateEndFormatted;
        private string absenceDateStartFormatted;
        private string absenceReason;
        private bool absenceVisible;

        private bool basicInfoLayoutVisible;
        private bool compareStackLayoutVisible;

        private DispatchModel dispatch;
        private DispatchModel[] dispatches;
        private bool dispatchListVisible;
        private DispatchModel[] distinctDispatches;

        private bool gridDataVisible;
        private bool hasAbsences;
        private bool hasLightWorks;

        private bool lblContextMenuVisible;
        private bool lblLastScheduleNoDataVisible;
        private bool lblNoAssignmentVisible;

        private string noAssignmentText;
        private string note;

        private bool showBack;
        private bool stackLayoutSecondInfoVisible;

        private string titleNote;
        private bool workerLayoutVisible;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleContentViewModel"/> class.
        /// </summary>
        /// <param name="selectedDateKey">The selected date key.</param>
        public ScheduleContentViewModel(int selectedDateKey)
        {
            // This must be set before GetAbsence, which reads SelectedDateKey for its request.
            SelectedDateKey = selectedDateKey;
            OpenMapCommand = new Command(MapClicked);
            OpenPhoneCallCommand = new Command(PhoneCall.PhoneCallClicked);
            // The absence lookup runs once, at construction. Later refreshes do not repeat it.
            GetAbsence();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the absence command.
        /// </summary>
        /// <value>
        /// The absence command.
        /// </value>
        public ICommand AbsenceCommand { get; set; }

        /// <summary>
        /// Gets or sets the absence date end formatted.
        /// </summary>
        /// <value>
        /// The absence date end formatted.
        /// </value>
        public string AbsenceDateEndFormatted { get => absenceDateEndFormatted; set { absenceDateEndFormatted = value; NotifyPropertyChanged(nameof(AbsenceDateEndFormatted)); } }

        /// <summary>
        /// Gets or sets the absence date start formatted.
        /// </summary>
        /// <value>
        /// The absence date start formatted.
        /// </value>
        public string AbsenceDateStartFormatted { get => absenceDateStartFormatted; set { absenceDateStartFormatted = value; NotifyPropertyChanged(nameof(AbsenceDateStartFormatted)); } }

        /// <summary>
        /// Gets or sets the absence reason.
        /// </summary>
        /// <value>
        /// The absence reason.
        /// </value>
        public string AbsenceReason { get => absenceReason; set { absenceReason = value; NotifyPropertyChanged(nameof(AbsenceReason)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [absence visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [absence visible]; otherwise, <c>false</c>.
        /// </value>
        public bool AbsenceVisible { get => absenceVisible; set { absenceVisible = value; NotifyPropertyChanged(nameof(AbsenceVisible)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [basic information layout visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [basic information layout visible]; otherwise, <c>false</c>.
        /// </value>
        public bool BasicInfoLayoutVisible { get => basicInfoLayoutVisible; set { basicInfoLayoutVisible = value; NotifyPropertyChanged(nameof(BasicInfoLayoutVisible)); } }

        /// <summary>
        /// Gets or sets the calendar page.
        /// </summary>
        /// <value>
        /// The calendar page.
        /// </value>
        public CalendarPage CalendarPage { get; set; }

        /// <summary>
        /// Gets the chief note formatted.
        /// </summary>
        /// <value>
        /// The chief note formatted.
        /// </value>
        public string ChiefNoteFormatted
        {
            // This is read fresh from Dispatch on every get. A null dispatch or an empty note
            // gives the not-available text.
            get
            {
                if (string.IsNullOrEmpty(Dispatch?.ChiefNote))
                    return HtmlHelper.NotAvailable();

                return CompleteHtmlFormatted(Dispatch?.ChiefNote);
            }
        }

        /// <summary>
        /// Gets or sets the choosen date.
        /// </summary>
        /// <value>
        /// The choosen date.
        /// </value>
        public DateTime ChoosenDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [compare stack layout visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [compare stack layout visible]; otherwise, <c>false</c>.
        /// </value>
        public bool CompareStackLayoutVisible { get => compareStackLayoutVisible; set { compareStackLayoutVisible = value; NotifyPropertyChanged(nameof(CompareStackLayoutVisible)); } }

        /// <summary>
        /// Gets or sets the dispatch.
        /// </summary>
        /// <value>
        /// The dispatch.
        /// </value>
        public DispatchModel Dispatch { get => dispatch; set { dispatch = value; NotifyPropertyChanged(nameof(Dispatch)); } }

        /// <summary>
        /// Gets or sets the dispatches.
        /// </summary>
        /// <value>
        /// The dispatches.
        /// </value>
        public DispatchModel[] Dispatches { get => dispatches; set { dispatches = value; NotifyPropertyChanged(nameof(Dispatches)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [dispatch list visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [dispatch list visible]; otherwise, <c>false</c>.
        /// </value>
        public bool DispatchListVisible { get => dispatchListVisible; set { dispatchListVisible = value; NotifyPropertyChanged(nameof(DispatchListVisible)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [displaying last schedule mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [displaying last schedule mode]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayingLastScheduleMode { get; set; }

        /// <summary>
        /// Gets or sets the distinct dispatches.
        /// </summary>
        /// <value>
        /// The distinct dispatches.
        /// </value>
        public DispatchModel[] DistinctDispatches { get => distinctDispatches; set { distinctDispatches = value; NotifyPropertyChanged(nameof(DistinctDispatches)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [grid data visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [grid data visible]; otherwise, <c>false</c>.
        /// </value>
        public bool GridDataVisible { get => gridDataVisible; set { gridDataVisible = value; NotifyPropertyChanged(nameof(GridDataVisible)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [has absences].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has absences]; otherwise, <c>false</c>.
        /// </value>
        public bool HasAbsences { get => hasAbsences; set { hasAbsences = value; NotifyPropertyChanged(nameof(HasAbsences)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [has light works].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has light works]; otherwise, <c>false</c>.
        /// </value>
        public bool HasLightWorks { get => hasLightWorks; set { hasLightWorks = value; NotifyPropertyChanged(nameof(HasLightWorks)); } }

        /// <summary>
        /// Gets the important note message formatted.
        /// </summary>
        /// <value>
        /// The important note message formatted.
        /// </value>
        public string ImportantNoteMessageFormatted
        {
            // This follows the same rule as ChiefNoteFormatted: with no dispatch or an empty note,
            // the not-available text is returned.
            get
            {
                if (string.IsNullOrEmpty(Dispatch?.ImportantNote))
                    return HtmlHelper.NotAvailable();

                return CompleteHtmlFormatted(Dispatch?.ImportantNote);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [LBL context menu visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [LBL context menu visible]; otherwise, <c>false</c>.
        /// </value>
        public bool LblContextMenuVisible { get => lblContextMenuVisible; set { lblContextMenuVisible = value; NotifyPropertyChanged(nameof(LblContextMenuVisible)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [LBL last schedule no data visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [LBL last schedule no data visible]; otherwise, <c>false</c>.
        /// </value>
        public bool LblLastScheduleNoDataVisible { get => lblLastScheduleNoDataVisible; set { lblLastScheduleNoDataVisible = value; NotifyPropertyChanged(nameof(LblLastScheduleNoDataVisible)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [LBL no assignment visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [LBL no assignment visible]; otherwise, <c>false</c>.
        /// </value>
        public bool LblNoAssignmentVisible { get => lblNoAssignmentVisible; set { lblNoAssignmentVisible = value; NotifyPropertyChanged(nameof(LblNoAssignmentVisible)); } }

        /// <summary>
        /// Gets or sets the no assignment text.
        /// </summary>
        /// <value>
        /// The no assignment text.
        /// </value>
        public string NoAssignmentText { get => noAssignmentText; set { noAssignmentText = value; NotifyPropertyChanged(nameof(NoAssignmentText)); } }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>
        /// The note.
        /// </value>
        public string Note { get => note; set { note = value; NotifyPropertyChanged(nameof(Note)); } }

        /// <summary>
        /// Gets or sets the open map command.
        /// </summary>
        /// <value>
        /// The open map command.
        /// </value>
        public ICommand OpenMapCommand { get; set; }

        /// <summary>
        /// Gets or sets the open phone call command.
        /// </summary>
        /// <value>
        /// The open phone call command.
        /// </value>
        public ICommand OpenPhoneCallCommand { get; set; }

        /// <summary>
        /// Gets the parking note formatted.
        /// </summary>
        /// <value>
        /// The parking note formatted.
        /// </value>
        public string ParkingNoteFormatted
        {
            // This follows the same rule as ChiefNoteFormatted: with no dispatch or an empty note,
            // the not-available text is returned.
            get
            {
                if (string.IsNullOrEmpty(Dispatch?.ParkingNote))
                    return HtmlHelper.NotAvailable();

                return CompleteHtmlFormatted(Dispatch?.ParkingNote);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show back].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show back]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowBack { get => showBack; set { showBack = value; NotifyPropertyChanged(nameof(ShowBack)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [stack layout second info visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [stack layout second info visible]; otherwise, <c>false</c>.
        /// </value>
        public bool StackLayoutSecondInfoVisible { get => stackLayoutSecondInfoVisible; set { stackLayoutSecondInfoVisible = value; NotifyPropertyChanged(nameof(StackLayoutSecondInfoVisible)); } }

        /// <summary>
        /// Gets or sets the title note.
        /// </summary>
        /// <value>
        /// The title note.
        /// </value>
        public string TitleNote { get => titleNote; set { titleNote = value; NotifyPropertyChanged(nameof(TitleNote)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [worker layout visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [worker layout visible]; otherwise, <c>false</c>.
        /// </value>
        public bool WorkerLayoutVisible { get => workerLayoutVisible; set { workerLayoutVisible = value; NotifyPropertyChanged(nameof(WorkerLayoutVisible)); } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Items the source refresh.
        /// </summary>
        public void ItemSourceRefresh()
        {
            // ChoosenDate is reset from SelectedDateKey on every refresh, and the local copy feeds
            // both API branches.
            var choosenDate = ChoosenDate = DateTimeHelper.ConvertFromDateKey(SelectedDateKey);
            // Surintendant and HSE users get the dispatches for their role, queried by date key.
            // Every other user is queried by the date itself.
            if ((App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.Surintendant) || (App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.HSE))
                Dispatches = App.DranoLixApiClient.GetDispatchesFromEmployeeRoleAndDate((EmployeeRoleEnum)App.CurrentUser.EmployeeRoleId, DateTimeHelper.ConvertToDateKey(choosenDate)).Data;
            else
                Dispatches = App.DranoLixApiClient.GetDispatchesFromDate(choosenDate).Data;

            // This is cleared first and turned back on only when a project list has to be shown.
            ShowBack = false;

            // Only the first dispatch of each ProjectNumber is kept, in order of first appearance.
            // For example, dispatches for projects A, A and B give two entries, A and B. The kept
            // entries are the same instances held in Dispatches.
            DistinctDispatches = Dispatches
                .GroupBy(x => x.ProjectNumber)
                .Select(grp => grp.First())
                .ToArray();

            // With several projects, the list is shown with a back button and no dispatch is
            // chosen here. Dispatch keeps whatever value it already had.
            if (DistinctDispatches.Length > 1)
            {
                ShowBack = true;
                DispatchListVisible = true;
            }
            else if (DistinctDispatches.Length == 1)
                SetSelectedDispatch(dispatches[0]);
            else
                SetSelectedDispatch(null);

            // This runs again even after SetSelectedDispatch has already called it, so the
            // several-projects branch also refreshes visibility.
            SetVisibleElements();
        }

        /// <summary>
        /// Reduces the alert count.
        /// </summary>
        public void ReduceAlertCount()
        {
            // HSE users never adjust the calendar alert count.
            if (App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.HSE)
                return;

            // The second argument is true while any dispatch of the day still has a NotViewCount
            // above zero.
            CalendarPage.ReduceAlertCount(CalendarTypeEnum.Schedule, Dispatches.ToList().Exists(x => x.NotViewCount > 0));
        }

        /// <summary>
        /// Sets the selected dispatch.
        /// </summary>
        /// <param name="dispatch">The dispatch.</param>
        public void SetSelectedDispatch(DispatchModel dispatch)
        {
            // Choosing a dispatch, or clearing it with null, always hides the project list.
            DispatchListVisible = false;

            Dispatch = dispatch;

            if (Dispatch != null)
            {
                // The view log is only sent when the user is neither HSE nor Surintendant.
                DispatchLogRequest dispatchLogRequest = new()
                {
                    DispatchId = Dispatch.Id
                };

                if (App.CurrentUser.EmployeeRoleId != (int)EmployeeRoleEnum.HSE)
                {
                    if (App.CurrentUser.EmployeeRoleId != (int)EmployeeRoleEnum.Surintendant)
                        if (App.DranoLixApiClient.CreateDispatchLog(dispatchLogRequest).Data == 1)
                            if (Dispatch.NotViewCount != 0)
                            {
                                // Zeroing the count must come before ReduceAlertCount, because
                                // that method checks Dispatches for remaining unseen items. This
                                // only has that effect when the dispatch is one of the instances
                                // in Dispatches.
                                Dispatch.NotViewCount = 0;
                                ReduceAlertCount();
                            }
                }

                // EmployeeRoleId can be null. Users without a role skip the worker lookup, and the
                // worker flags keep their previous values.
                if (App.CurrentUser.EmployeeRoleId != null)
                {
                    // Here dispatch is the same object as Dispatch, which was checked for null
                    // above.
                    var workerList = App.DranoLixApiClient.GetWorkerList(dispatch.ProjectNumber, DateTimeHelper.ConvertFromDateKey(SelectedDateKey)).Data;
                    // A null or empty worker list leaves HasLightWorks and HasAbsences unchanged
                    // from any earlier selection.
                    if (!(workerList is null || workerList.Length == 0))
                    {
                        HasLightWorks = workerList.ToList().Exists(x => x.LightWorkDateKeyStart != null);
                        HasAbsences = workerList.ToList().Exists(x => x.AbsenceDateKeyStart != null);
                    }
                }
            }

            // This runs for both a null and a non-null dispatch, so the no-assignment state is
            // refreshed as well.
            SetVisibleElements();
        }

        /// <summary>
        /// Sets the visible elements.
        /// </summary>
        public void SetVisibleElements()
        {
            StackLayoutSecondInfoVisible = Dispatch != null;
            // The worker section needs a user role and is hidden in last-schedule mode.
            WorkerLayoutVisible = App.CurrentUser.EmployeeRoleId != null && !DisplayingLastScheduleMode;

            // The basic info and data grid are both tied to having a selected dispatch.
            BasicInfoLayoutVisible = GridDataVisible = Dispatch != null;
            // When there is no dispatch, exactly one of these two labels shows, depending on
            // DisplayingLastScheduleMode. With a dispatch, neither shows.
            LblNoAssignmentVisible = !GridDataVisible && !DisplayingLastScheduleMode;
            LblLastScheduleNoDataVisible = !GridDataVisible && DisplayingLastScheduleMode;

            if (LblNoAssignmentVisible)
            {
                // Only the date parts are compared. Today or a later day gives NoAssignmentToday,
                // and a past day gives NoAssignmentForThisDay.
                NoAssignmentText = DateTimeHelper.ConvertFromDateKey(SelectedDateKey).Date >= DateTime.Now.Date ? Resources.NoAssignmentToday : Resources.NoAssignmentForThisDay;
                // Absence details are hidden only while the no-assignment label is shown.
                // Otherwise AbsenceVisible keeps the value set by GetAbsence.
                AbsenceVisible = false;
            }

            // The context menu needs a selected dispatch, a user role, and must not be in
            // last-schedule mode.
            LblContextMenuVisible = !DisplayingLastScheduleMode && App.CurrentUser.EmployeeRoleId != null && Dispatch != null;

            // The compare section shows for a Foreman or any user with ForceSurintendant set,
            // whether or not a dispatch is selected.
            CompareStackLayoutVisible = App.CurrentUser.EmployeeRoleId == (int)EmployeeRoleEnum.Foreman || App.CurrentUser.ForceSurintendant;
        }

        /// <summary>
        /// Completes the HTML formatted.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private string CompleteHtmlFormatted(string text)
        {
            // All three note properties go through this single call, so they share the same value
            // passed to CompleteHtml.
            return HtmlHelper.CompleteHtml(text, 12);
        }

        /// <summary>
        /// Gets the absence.
        /// </summary>
        private void GetAbsence()
        {
            // The lookup is keyed by the current username and SelectedDateKey. A null result hides
            // the absence and blanks its fields.
            var absence = App.DranoLixApiClient.GetAbsence(App.CurrentUser.Username, SelectedDateKey).Data;

            if (absence == null)
            {
                AbsenceVisible = false;
                AbsenceDateStartFormatted = string.Empty;
                AbsenceDateEndFormatted = string.Empty;
                AbsenceReason = string.Empty;
            }
            else
            {
                // A missing start or end key is shown as "-". Otherwise the date is formatted as
                // yyyy-MM-dd, for example 2023-04-05.
                AbsenceDateStartFormatted = absence.DateKeyStart != null ? DateTimeHelper.ConvertFromDateKey((int)absence.DateKeyStart).ToString("yyyy-MM-dd") : "-";
                AbsenceDateEndFormatted = absence.DateKeyEnd != null ? DateTimeHelper.ConvertFromDateKey((int)absence.DateKeyEnd).ToString("yyyy-MM-dd") : "-";
                AbsenceReason = absence.Reason;
                AbsenceVisible = true;
            }
        }

        /// <summary>
        /// The command parameter must be this view model type. Any other object, or null, does
        /// nothing.
        /// </summary>
        private async void MapClicked(object obj)
        {
            var currentScheduleModel = obj as ScheduleContentViewModel;
            if (currentScheduleModel == null)
                return;

            // The address is read from the parameter's Dispatch, not from this instance's. A null
            // address becomes empty, leaving just the base maps URL.
            var address = currentScheduleModel.Dispatch.ProjectAddress ?? "";

            // Only iOS and Android open a maps app. On other platforms the command does nothing.
            if (Device.RuntimePlatform == Device.iOS)
                await Launcher.OpenAsync("http://maps.apple.com/?daddr=" + address);
            else if (Device.RuntimePlatform == Device.Android)
                await Launcher.OpenAsync("http://maps.google.com/?daddr=" + address);
        }

        #endregion Methods
    }
}
