/*
 * Code-behind for a timesheet screen. The constructor builds the list and popup templates, then
 * creates the view model with the numeric-pad commands and binds it. Event handlers send taps and
 * clicks to the view model and open or close popups for time entries, banked time, payroll notes,
 * help, the week summary and project search. Shared state: _isTapped guards against repeated taps,
 * _isEntryIn chooses which time field the numeric pad edits, and EntryMode records the active
 * field (1 = in, 2 = out, 0 = none). Search typing waits 500 ms before it runs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.PopupLayout;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Pelberia.Mobile.Views.Profile.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using FocusEventArgs = Xamarin.Forms.FocusEventArgs;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Pelberia.Mobile.Controls.Profile.Timesheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimesheetView : ContentView
    {
        /// <summary>
        /// Built once in the constructor and also set as BindingContext, so the handlers and the
        /// XAML bindings use the same instance.
        /// </summary>
        private readonly TimesheetViewModel _viewModel;
        /// <summary>
        /// True when the numeric pad is editing EntryIn and false when it is editing EntryOut; read
        /// by GetEntryTime, NumericPadNumber_Tapped and the two time picker handlers.
        /// </summary>
        private bool _isEntryIn;
        /// <summary>
        /// Guard against repeated taps. Synchronous handlers set and clear it in one call; async
        /// handlers keep it set across their awaited dialogs, so taps during a prompt are ignored.
        /// </summary>
        private bool _isTapped;
        /// <summary>
        /// Holds the pending search delay; each text change swaps in a new source and cancels the
        /// old one.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
        /// <summary>
        /// Set after the user confirms closing, so the Closing event raised by the programmatic
        /// close passes through once.
        /// </summary>
        private bool _isClosingConfirmed;

        /// <summary>
        /// Templates are assigned before the view model is built; BindingContext is set last, once
        /// the commands are wired.
        /// </summary>
        public TimesheetView(DateTime selectedDate, CalendarPage calendarPage)
        {
            InitializeComponent();
            detailsListView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            payrollNotePopup.PopupView.ContentTemplate = new DataTemplate(CreatePayrollNoteTemplate);
            helpPopup.PopupView.ContentTemplate = new DataTemplate(LoadHelpTemplate);
            popupLayout.PopupView.ContentTemplate = new DataTemplate(LoadWeekSummaryTemplate);
            taskPopup.PopupView.ContentTemplate = CreateDetailTasksTemplate();

            // The numeric pad reaches this view through these commands: Done closes the pad, and
            // each tapped value goes to the time field picked by _isEntryIn or to EntryTotal.
            _viewModel = new TimesheetViewModel(selectedDate)
            {
                CalendarPage = calendarPage,
                DoneCommand = new Xamarin.Forms.Command(CloseNumericPad),
                NumericPadNumberTappedCommand =
                    new Xamarin.Forms.Command<string>(time => NumericPadNumber_Tapped(time)),
                NumericPadPopupNumberTappedCommand =
                    new Xamarin.Forms.Command<string>(time => NumericPadNumberPopup_Tapped(time))
            };
            BindingContext = _viewModel;
        }

        private async void Add_Clicked(object sender, EventArgs e)
        {
            // Short-circuits: the alert appears only when a HolidayPayable exists, and a new entry
            // starts only if the user answers Yes.
            var confirmHolidayPayable = _viewModel.HolidayPayable == null ||
                                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning,
                                            string.Format(Properties.Resources.HolidayPayableMessage,
                                                _viewModel.HolidayPayable.Name), Properties.Resources.Yes,
                                            Properties.Resources.No);

            if (confirmHolidayPayable)
            {
                // Clears the fields left by a previously edited entry, so the popup opens blank in
                // new-entry mode.
                _viewModel.ClearEntries();
                _viewModel.IsNewEntry = true;
                entryPopup.IsOpen = true;
            }
        }

        private void AddNote_OnTapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;
            _isTapped = true;
            payrollNotePopup.IsOpen = true;
            _isTapped = false;
        }

        private void AdjustBankedTime_OnTapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;
            _isTapped = true;

            // The tap parameter is parsed with the invariant culture, so a value such as "0.5"
            // gives 0.5 whatever the device locale. The cast needs this handler to be attached to
            // a tap gesture.
            _viewModel.CalculateHoursPayable(double.Parse(((TappedEventArgs) e).Parameter.ToString(),
                System.Globalization.CultureInfo.InvariantCulture));

            _isTapped = false;
        }

        private void BankedTime_Tapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;
            _isTapped = true;

            _viewModel.PrepareHoursBankedTime();
            bankedTimePopup.IsOpen = true;

            _isTapped = false;
        }

        private void BankedTimeHelp_Tapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;
            _isTapped = true;

            _viewModel.HelpText = Properties.Resources.BankedTimeHelp;
            helpPopup.IsOpen = true;

            _isTapped = false;
        }

        private void BankedTimePopup_OnClosed(object sender, EventArgs e)
        {
            // Lets the view model react each time the banked time popup closes, whether it was
            // saved or dismissed.
            _viewModel.BankedTimeOnClosed();
        }

        private void CloseHelp_OnTapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;
            _isTapped = true;
            helpPopup.IsOpen = false;
            _isTapped = false;
        }

        private void CloseNumericPad()
        {
            // EntryMode 0 means no time field is being edited, so the picker handlers skip their
            // validation until a field is chosen again.
            _viewModel.ShowNumericPad = false;
            _viewModel.EntryMode = 0;
        }

        private void CloseSearch_OnTapped(object sender, EventArgs e)
        {
            _viewModel.SearchPanelVisible = false;
        }

        /// <summary>
        /// Deletes the slot on the server first and removes it from the local list only when the
        /// call reports success.
        /// </summary>
        private async void DeleteDetail_Tapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;

            _isTapped = true;

            if (await Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning, Properties.Resources.ConfirmDeleteTimeSlots,
                Properties.Resources.Yes, Properties.Resources.No))
            {
                // If the entry is no longer in Details, the index is -1, nothing is removed and
                // the popup stays open.
                if (App.DranoLixApiClient.DeleteTimesheetDetail(_viewModel.EntryId).Data)
                {
                    var index = _viewModel.Details.ToList().FindIndex(x => x.Id == _viewModel.EntryId);
                    if (index >= 0)
                    {
                        _viewModel.DeleteTimesheetDetail(_viewModel.Details[index]);
                        entryPopup.IsOpen = false;
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.CantDeleteTimeSlots,
                        Properties.Resources.Ok);
                }
            }

            _isTapped = false;
        }

        private void EntryPopup_OnClosed(object sender, EventArgs e)
        {
            // Same reset as CloseNumericPad, so reopening the entry popup starts with the pad
            // hidden and no field selected.
            _viewModel.ShowNumericPad = false;
            _viewModel.EntryMode = 0;
        }

        private string GetEntryTime()
        {
            // Strips the colon so ValidTime can read fixed positions, e.g. "08:30" becomes "0830".
            return (_isEntryIn ? _viewModel.EntryIn : _viewModel.EntryOut).Replace(":", "");
        }

        private bool HasOverlap()
        {
            return _viewModel.HasOverlaps();
        }

        private void NumericPadNumber_Tapped(string time)
        {
            if (_isEntryIn)
                _viewModel.EntryIn = time;
            else
                _viewModel.EntryOut = time;
        }

        private void NumericPadNumberPopup_Tapped(string time)
        {
            _viewModel.EntryTotal = time;
        }

        private void PerformSearch(string filterString)
        {
            // Empty text clears the results. One or two characters do nothing and keep the current
            // results. Three or more load matches.
            const int charactersThreshold = 3;

            if (string.IsNullOrEmpty(filterString))
            {
                _viewModel.ResultList = null;
                return;
            }

            if (filterString.Length >= charactersThreshold)
                _viewModel.LoadResults(filterString);
        }

        private async void PopupLayout_OnClosing(object sender, CancelEventArgs e)
        {
            // Second pass, raised by setting IsOpen to false below: let it close and reset the
            // flag for the next time.
            if (_isClosingConfirmed)
            {
                _isClosingConfirmed = false;
                return;
            }

            // Closing is blocked only when banked time was saved but not yet sent to payroll.
            // Cancel is set before the await so the popup stays open while the prompt is shown.
            if (_viewModel.HasSaveBankedTime && !_viewModel.HasSentToPayroll)
            {
                e.Cancel = true;
                var response = await Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning,
                    Properties.Resources.LeavingTimesheetWithoutSending, Properties.Resources.Yes, Properties.Resources.No);

                if (response)
                {
                    _isClosingConfirmed = true;
                    ((SfPopupLayout) sender).IsOpen = false;
                }
            }
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {
            if (_isTapped)
                return;

            _isTapped = true;

            // Checks run in order and the first failure shows its message: missing times, overlap
            // with other slots, in time not before out time (e.g. in 17:00 and out 09:00, or equal
            // times), and then the server save.
            if (string.IsNullOrEmpty(_viewModel.EntryIn) || string.IsNullOrEmpty(_viewModel.EntryOut))
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.MissingEntries,
                    Properties.Resources.Ok);
            }
            else if (HasOverlap())
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.OverlapTimesheet,
                    Properties.Resources.Ok);
            }
            else if (DateTimeHelper.ConvertTimeStringToTimeAltKey(_viewModel.EntryIn) >=
                     DateTimeHelper.ConvertTimeStringToTimeAltKey(_viewModel.EntryOut))
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                    Properties.Resources.EntryInIsGreaterOrEqualToOutMessage,
                    Properties.Resources.Ok);
            }
            else if (App.DranoLixApiClient
                .SaveTimesheet(_viewModel.GetTimesheetDetailModelToSave()).Result == Result.Success)
            {
                // After a successful save the fields are cleared and the list is refreshed before
                // the popup closes.
                _viewModel.ClearEntries();
                _viewModel.ItemSourceRefresh();
                entryPopup.IsOpen = false;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation,
                    Properties.Resources.Ok);
            }

            _isTapped = false;
        }

        private async void SaveBankedTime_OnClicked(object sender, EventArgs e)
        {
            if (_isTapped)
                return;

            _isTapped = true;

            // An invalid banked time closes the week summary and resets the banked hours instead
            // of saving.
            if (!_viewModel.IsBankedTimeValid)
            {
                await Application.Current.MainPage.DisplayAlert(
                    Properties.Resources.Error,
                    Properties.Resources.BankedTimeError,
                    Properties.Resources.Ok
                );
                popupLayout.IsOpen = false;
                _viewModel.ResetHoursBankedTime();
            }
            else
            {
                _viewModel.SaveBankedTime();
            }

            // Runs on both paths, so the banked time popup always closes after the button is
            // pressed.
            bankedTimePopup.IsOpen = false;
            _isTapped = false;
        }

        private async void SavePayrollNote_Clicked(object sender, EventArgs e)
        {
            if (_isTapped)
                return;

            _isTapped = true;

            // The popup closes only on success; after a failure it stays open with the note so the
            // user can retry.
            if (_viewModel.SavePayrollNotes())
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Success, Properties.Resources.SavedSuccessfully,
                    Properties.Resources.Ok);
                payrollNotePopup.IsOpen = false;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation,
                    Properties.Resources.Ok);
            }

            _isTapped = false;
        }

        private void SearchListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Non-project items are ignored before the tap guard is taken.
            var selectedItem = e.ItemData as ProjectModel;
            if (selectedItem == null)
                return;

            if (_isTapped)
                return;
            _isTapped = true;

            _viewModel.EntryProjectCode = selectedItem.ProjectCode;
            // Display text is "code - name"; the code alone is kept in EntryProjectCode. The
            // search is then closed and emptied.
            _viewModel.EntryProjectName = $"{selectedItem.ProjectCode} - {selectedItem.Name}";
            _viewModel.SearchPanelVisible = false;
            _viewModel.EntrySearch = String.Empty;

            _isTapped = false;
        }

        /// <summary>
        /// Validates banked time, asks for confirmation, then sends the week for approval. It sets
        /// no tap guard, and a No answer to the week warning returns at once.
        /// </summary>
        private async void SendApprobation_Clicked(object sender, EventArgs e)
        {
            if (!_viewModel.IsBankedTimeValid)
            {
                await Application.Current.MainPage.DisplayAlert(
                    Properties.Resources.Error,
                    Properties.Resources.BankedTimeError,
                    Properties.Resources.Ok
                );
                popupLayout.IsOpen = false;
                _viewModel.ResetHoursBankedTime();
            }
            else
            {
                // Both dates are reduced to the first day of their week, so the check compares
                // weeks, not days.
                var dateNow = DateTimeHelper.GetFirstDateOfWeekFromDate(DateTime.Now.Date);
                var dateViewModel = DateTimeHelper.GetFirstDateOfWeekFromDate(_viewModel.SelectedDate.Date);

                var hasCurrentWeekMessage = false;
                var response = true;
                // A past week gets only the generic confirmation. The current week also gets only
                // the generic confirmation on Friday or Sunday. On other days, and for a future
                // week, the week warning is shown instead, naming the range from the first day to
                // six days later (e.g. a week starting on the 3rd shows the 3rd to the 9th).
                if (!(dateViewModel < dateNow))
                {
                    if (!(dateNow == dateViewModel &&
                          (DateTime.Now.DayOfWeek == DayOfWeek.Friday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday)))
                    {
                        hasCurrentWeekMessage = true;
                        response = await Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning,
                            string.Format(Properties.Resources.TimesheetSendMessage,
                                dateViewModel.ToString("M", Properties.Resources.Culture),
                                dateViewModel.AddDays(6).ToString("M", Properties.Resources.Culture)), Properties.Resources.Yes,
                            Properties.Resources.No);

                        if (!response)
                            return;
                    }
                }

                if (!hasCurrentWeekMessage)
                {
                    response = await Application.Current.MainPage.DisplayAlert(Properties.Resources.Warning,
                        Properties.Resources.SendApprovalMessage,
                        Properties.Resources.Yes, Properties.Resources.No);
                }

                if (response)
                {
                    if (_viewModel.SendForApproval())
                    {
                        // HasSentToPayroll true and HasSaveBankedTime false stop
                        // PopupLayout_OnClosing from blocking the close at the end of this branch.
                        _viewModel.HasSentToPayroll = true;
                        _viewModel.HasSaveBankedTime = false;
                        _viewModel.CleanHoursBankedTime();

                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Success,
                            Properties.Resources.YourTimesheetIsSentForApproval,
                            Properties.Resources.Ok);

                        // Sending ends editing: later list taps only show a slot's task.
                        _viewModel.CanEdit = false;
                        popupLayout.IsOpen = false;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                            Properties.Resources.CantSaveInformation,
                            Properties.Resources.Ok);
                    }
                }
            }
        }

        private void SfListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The guard is checked before the type test, and it is taken only for a real timesheet
            // detail.
            if (_isTapped)
                return;

            var selectedItem = e.ItemData as TimesheetDetailModel;
            if (selectedItem == null)
                return;

            _isTapped = true;

            // When editing is allowed, the tapped slot's values fill the entry popup as an
            // existing entry; a slot without a project shows the choose-a-project prompt.
            if (_viewModel.CanEdit)
            {
                _viewModel.EntryIn = DateTimeHelper.ConvertTimeAltKeyToString(selectedItem.TimeAltKeyIn, false);
                _viewModel.EntryOut = DateTimeHelper.ConvertTimeAltKeyToString(selectedItem.TimeAltKeyOut, false);
                _viewModel.EntryProjectCode = selectedItem.ProjectCode;
                _viewModel.EntryTask = selectedItem.Task;
                _viewModel.EntryId = selectedItem.Id;
                _viewModel.Telework = selectedItem.Telework;
                _viewModel.EntryProjectName = String.IsNullOrEmpty(selectedItem.ProjectCode)
                    ? Properties.Resources.PleaseChooseAProject
                    : $"{selectedItem.ProjectCode} - {selectedItem.ProjectName}";
                _viewModel.IsNewEntry = false;
                entryPopup.IsOpen = true;
            }
            else if (!string.IsNullOrEmpty(selectedItem.Task))
            {
                _viewModel.EntryTask = selectedItem.Task;
                taskPopup.IsOpen = true;
            }

            _isTapped = false;
        }

        private async void TimePickerInTapped(object sender, EventArgs e)
        {
            // Moving from the out field to the in field first checks the out time being typed;
            // e.g. "25:75" fails and focus stays on the out field.
            if (!_isEntryIn && _viewModel.EntryMode == 2 &&
                !ValidTime(GetEntryTime()))
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.InvalidTime, Properties.Resources.Ok);
                return;
            }

            _isEntryIn = true;
            TimePickerTapped(e);
        }

        private async void TimePickerOutTapped(object sender, EventArgs e)
        {
            // Same check in the other direction: an invalid in time being edited blocks the move
            // to the out field.
            if (_isEntryIn && _viewModel.EntryMode == 1 &&
                !ValidTime(GetEntryTime()))
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.InvalidTime, Properties.Resources.Ok);
                return;
            }

            _isEntryIn = false;
            TimePickerTapped(e);
        }

        private void TimePickerTapped(EventArgs e)
        {
            if (_isTapped)
                return;

            // Only gesture taps open the pad; other event types leave the mode unchanged.
            if (!(e is TappedEventArgs))
                return;
            _isTapped = true;

            // Records the active field, asks the pad to reset its digits and shows the pad.
            _viewModel.EntryMode = _isEntryIn ? 1 : 2;
            _viewModel.ResetTimeNumericPad = true;
            _viewModel.ShowNumericPad = true;
            _isTapped = false;
        }

        private void TotalHoursPayableHelp_Tapped(object sender, EventArgs e)
        {
            if (_isTapped)
                return;
            _isTapped = true;

            _viewModel.HelpText = Properties.Resources.TotalHoursPayableHelp;
            helpPopup.IsOpen = true;

            _isTapped = false;
        }

        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke cancels the previous delay and starts a new one. PerformSearch runs
            // only after 500 ms with no further typing, on the UI synchronization context.
            // OnlyOnRanToCompletion skips cancelled delays.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            Task.Delay(TimeSpan.FromMilliseconds(500), throttleCts.Token)
                .ContinueWith(_ => PerformSearch(e.NewTextValue),
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Expects "HHmm" digits. An empty value counts as valid. "2359" passes, "2400" fails on
        /// the hour, and "1260" fails on the minutes.
        /// </summary>
        private bool ValidTime(string time)
        {
            if (string.IsNullOrEmpty(time))
                return true;

            return int.Parse(time.Substring(0, 2)) <= 23 &&
                   !(int.Parse(time.Substring(2, 2)) > 59);
        }

        private void View_Clicked(object sender, EventArgs e)
        {
            if (_isTapped)
                return;

            _isTapped = true;

            // Loads the week containing the selected date before the summary popup opens and binds
            // to it.
            _viewModel.GetTimesheetWeekFromDate();
            popupLayout.IsOpen = true;

            _isTapped = false;
        }

        private void VisualElement_OnFocused(object sender, FocusEventArgs e)
        {
            // The search panel is visible only while the search field has focus; losing focus also
            // clears the typed text.
            _viewModel.SearchPanelVisible = true;
        }

        private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
        {
            _viewModel.SearchPanelVisible = false;
            _viewModel.EntrySearch = String.Empty;
        }
    }
}
