/*
 * Code-behind for a worker list control. Commands bound from item templates open modal pages for a
 * worker's experience, last schedule, light work info and permanent limitation. Other commands
 * open popups to call or text a number or to show an absence, and a search box filters the list by
 * name. All command handlers share one isTapped flag, so a tap that arrives while another handler
 * runs is ignored. The popups depend on fields set before they open: OpenPopup stores the number
 * that the call and SMS handlers use, and ShowAbsence stores the worker that the absence popup
 * reads when it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Views;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.Schedule;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Workers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkersList : ContentView
    {
        #region Commands and Properties

        /// <summary>
        /// Set only by OpenPopup and kept until the next non-empty number arrives, so the call and
        /// SMS handlers act on the last number opened.
        /// </summary>
        private string currentPhoneNumber;
        /// <summary>
        /// ShowAbsence must set this before the absence popup opens, because AbsencePopup_OnOpening
        /// reads its absence fields.
        /// </summary>
        private WorkerModel currentWorker;

        /// <summary>
        /// The async handlers set this before awaiting a modal push and clear it after the push
        /// completes, so repeated taps during navigation open only one page.
        /// </summary>
        private bool isTapped;

        /// <summary>
        /// Registered with no default value or change callback, so Workers is null until it is set
        /// or bound.
        /// </summary>
        public static readonly BindableProperty WorkersProperty =
            BindableProperty.Create(nameof(Workers), typeof(List<WorkerModel>), typeof(WorkersList));

        public WorkersList()
        {
            InitializeComponent();

            LastAssignationCommand = new Command(LastAssignationClicked);
            ExperienceCommand = new Command(ExperienceClicked);
            // These two commands wrap parameterless handlers, so any command parameter is ignored
            // and currentPhoneNumber is used instead.
            PhoneCallCommand = new Command(PhoneCallClicked);
            SmsCallCommand = new Command(SmsCallClicked);
            OpenPopupCommand = new Command(OpenPopup);
            LightWorksCommand = new Command(NavigateLightWorkInfoPage);
            PermanentLimitationCommand = new Command(NavigatePermanentLimitationPage);
            AbsenceCommand = new Command(ShowAbsence);
        }

        public ICommand AbsenceCommand { get; set; }

        public ICommand ExperienceCommand { get; set; }

        public ICommand LastAssignationCommand { get; set; }

        public ICommand LightWorksCommand { get; set; }

        public ICommand OpenPopupCommand { get; set; }

        public ICommand PermanentLimitationCommand { get; set; }

        public ICommand PhoneCallCommand { get; set; }

        public ICommand SmsCallCommand { get; set; }

        public List<WorkerModel> Workers
        {
            get => (List<WorkerModel>)GetValue(WorkersProperty);
            set => SetValue(WorkersProperty, value);
        }

        public async void ExperienceClicked(object obj)
        {
            if (isTapped)
                return;

            // Parameters of the wrong type return before the flag is set, so they never leave it
            // stuck at true.
            if (!(obj is WorkerModel worker))
                return;

            this.isTapped = true;

            await Navigation.PushModalAsync(new ExperiencePage(worker.Worker), true);

            this.isTapped = false;
        }

        public async void LastAssignationClicked(object obj)
        {
            if (isTapped)
                return;

            if (!(obj is WorkerModel worker))
                return;

            this.isTapped = true;

            // Defaults to the current time, with a null dispatch, when the worker has no last
            // dispatch number or the lookup returns no data.
            var lastDate = DateTime.Now;
            DispatchModel dispatch = null;
            if (!string.IsNullOrEmpty(worker.LastDispatchNumber))
            {
                // Called without awaiting, so the tap waits for the lookup before the page is
                // pushed.
                var dispatchResult = App.DranoLixApiClient.GetDispatch(worker.LastDispatchNumber);
                if (dispatchResult?.Data != null)
                {
                    lastDate = dispatchResult.Data.ProjectDate;
                    dispatch = dispatchResult.Data;
                }
            }

            await Navigation.PushModalAsync(new SchedulePage(dispatch, lastDate), true);
            this.isTapped = false;
        }

        /// <summary>
        /// Navigates to light works of worker page
        /// </summary>
        public async void NavigateLightWorkInfoPage(object obj)
        {
            if (!(obj is WorkerModel worker))
                return;

            if (isTapped)
                return;

            isTapped = true;

            await Navigation.PushModalAsync(new LightWorkInfoPage(worker), true);

            isTapped = false;
        }

        public async void NavigatePermanentLimitationPage(object obj)
        {
            if (!(obj is WorkerModel worker))
                return;

            if (isTapped)
                return;

            isTapped = true;

            await Navigation.PushModalAsync(new PermanentLimitationPage(worker), true);

            isTapped = false;
        }

        public void OpenPopup(object obj)
        {
            if (isTapped)
                return;

            isTapped = true;

            // For a null, empty or non-string parameter the popup stays closed and
            // currentPhoneNumber keeps its previous value.
            if (obj is string phone && !string.IsNullOrEmpty(phone))
            {
                currentPhoneNumber = phone;
                callPopup.IsOpen = true;
            }

            isTapped = false;
        }

        public void ShowAbsence(object obj)
        {
            if (!(obj is WorkerModel worker))
                return;

            if (isTapped)
                return;

            isTapped = true;

            currentWorker = worker;

            absencePopup.IsOpen = true;

            isTapped = false;
        }

        private void AbsencePopup_OnOpening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            // Uses reflection to reach the popup's NativeObject property and its
            // formsPopupViewContentTemplate field, which yields the StackLayout built from the
            // template. If either member name is not found, FirstOrDefault returns null and the
            // GetValue call that follows throws.
            var popupLayoutExpandPropertyName = "NativeObject";
            var popupLayoutExpandProperty = absencePopup.GetType().GetRuntimeProperties()
                .FirstOrDefault(x => x.Name.Equals(popupLayoutExpandPropertyName));
            var nativeCardListView = popupLayoutExpandProperty.GetValue(absencePopup);

            var layoutIncidenceName = "formsPopupViewContentTemplate";
            var nativeCardLayoutExpand = (StackLayout)nativeCardListView.GetType().GetRuntimeFields()
                .FirstOrDefault(x => x.Name.Equals(layoutIncidenceName)).GetValue(nativeCardListView);
            var layoutIncidence = nativeCardLayoutExpand as StackLayout;

            var lblStartDateValue = layoutIncidence.FindByName<Label>("lblStartDateValue");
            var lblEndDateValue = layoutIncidence.FindByName<Label>("lblEndDateValue");
            var lblReasonAbsence = layoutIncidence.FindByName<Label>("lblReasonAbsence");

            // Reads the worker stored by ShowAbsence. A missing start or end key is shown as "-".
            lblStartDateValue.Text = GetDateFormat(currentWorker.AbsenceDateKeyStart);
            lblEndDateValue.Text = GetDateFormat(currentWorker.AbsenceDateKeyEnd);
            lblReasonAbsence.Text = currentWorker.AbsenceReason;
        }

        private void ClearSearch_OnTapped(object sender, EventArgs e)
        {
            if (listView.DataSource != null)
            {
                // Setting Text to empty raises TextChanged, which reinstalls FilterWorkers. An
                // empty search text matches every worker, because Contains("") is true.
                listView.DataSource.Filter = null;
                searchEntry.Text = string.Empty;
                listView.DataSource.RefreshFilter();
            }
        }

        private bool FilterWorkers(object obj)
        {
            var workerSelected = obj as WorkerModel;
            // Items that are not WorkerModel are hidden while a filter is active.
            if (workerSelected == null)
                return false;

            // Case-insensitive substring match: the text "ann" keeps a worker named "Joanna
            // Smith".
            return (workerSelected.CompleteName.ToLower().Contains(searchEntry.Text.ToLower()));
        }

        private string GetDateFormat(int? dateKey)
        {
            // A null key gives "-". Any other key is converted by DateTimeHelper and formatted as
            // yyyy-MM-dd.
            if (!dateKey.HasValue)
                return "-";

            return DateTimeHelper.ConvertFromDateKey(dateKey.Value).ToString("yyyy-MM-dd");
        }

        private void PhoneCallClicked()
        {
            if (isTapped)
                return;

            isTapped = true;

            // Dials the number stored by the last OpenPopup call.
            PhoneCall.PhoneCallClicked(currentPhoneNumber);

            isTapped = false;
        }

        private void SmsCallClicked()
        {
            if (isTapped)
                return;

            isTapped = true;

            SmsCallHelper.SmsCallClicked(currentPhoneNumber);

            isTapped = false;
        }

        private void TxtSearchEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (listView.DataSource != null)
            {
                // Reassigned on every change, and RefreshFilter re-runs the predicate against the
                // current search text. Nothing happens until the list has a DataSource.
                listView.DataSource.Filter = FilterWorkers;
                listView.DataSource.RefreshFilter();
            }
        }

        #endregion Commands and Properties
    }
}
