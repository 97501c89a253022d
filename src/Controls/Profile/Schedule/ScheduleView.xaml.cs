/*
 * Shows the schedule for one date: the constructor builds the list and popup templates, then
 * creates and binds a view model keyed by that date. Every tap handler except the context-menu
 * opener checks and sets the shared isTapped flag to drop repeated taps. The note handlers fill
 * Note and TitleNote and then show one shared note popup. The navigation handlers open modal pages
 * for the view model's current Dispatch, and the email action runs the API call on a background
 * thread and reports the outcome on the main thread.
 */
using System;
using System.Threading.Tasks;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.Calendar;
using Pelberia.Mobile.Views.Profile.CompareExpectedAndAssigned;
using Pelberia.Mobile.Views.Profile.Schedule;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms.Xaml;


namespace Pelberia.Mobile.Controls.Profile.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleView : ContentView
    {
        /// <summary>
        /// Created once in the constructor and used as the binding context; every handler reads the
        /// current Dispatch and the note texts from it.
        /// </summary>
        private readonly ScheduleContentViewModel viewModel;

        /// <summary>
        /// Guard shared by the handlers. Synchronous handlers set and clear it within one call. The
        /// async ones keep it set until PushModalAsync completes, so a second tap during the push
        /// is ignored.
        /// </summary>
        private bool isTapped;

        public ScheduleView(DateTime selectedDate, CalendarPage calendarPage, bool displayingLastScheduleMode = false)
        {
            InitializeComponent();
            // Templates are assigned before the binding context is set, so the list and the popups
            // already have their layouts when bound data arrives.
            dispatchListView.ItemTemplate = CreateScheduleItemTemplate();
            notePopup.PopupView.ContentTemplate = CreateNoteTemplate();
            absencePopup.PopupView.ContentTemplate = new DataTemplate(new AbsenceTemplate().LoadDataTemplate);
            contextMenuPopup.PopupView.ContentTemplate = CreateEmailActionsTemplate();

            // The view model receives the date as a key from DateTimeHelper.ConvertToDateKey
            // rather than the raw DateTime.
            viewModel = new ScheduleContentViewModel(DateTimeHelper.ConvertToDateKey(selectedDate))
            {
                CalendarPage = calendarPage
            };
            BindingContext = viewModel;
            // Routing the command to OpenAbsence lets bound controls open the same absence popup
            // that absencePancakeView_OnTapped opens.
            viewModel.AbsenceCommand = new Command(OpenAbsence);
            viewModel.DisplayingLastScheduleMode = displayingLastScheduleMode;
            BindingContext = viewModel;
        }

        private void Back_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;

            viewModel.DispatchListVisible = true;

            isTapped = false;
        }

        private void ChiefNote_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;

            // The note popup is shared with the important and parking notes, so Note and TitleNote
            // must be set before Show or it would display the previous note.
            viewModel.Note = viewModel.ChiefNoteFormatted;
            viewModel.TitleNote = Properties.Resources.ChiefNote;
            notePopup.Show(true);

            isTapped = false;
        }


        private async void Compare_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;

            await Navigation.PushModalAsync(new ComparedExpectedAndAssignedPage(viewModel.ChoosenDate, viewModel.Dispatch));

            isTapped = false;
        }

        private void ImportantNote_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;
            viewModel.Note = viewModel.ImportantNoteMessageFormatted;
            viewModel.TitleNote = Properties.Resources.ImportantNote;

            notePopup.Show(true);
            isTapped = false;
        }

        private void OpenAbsence(object obj)
        {
            if(isTapped)
                return;
            isTapped = true;

            absencePopup.IsOpen = true;

            isTapped = false;
        }

        private void Parking_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;
            viewModel.Note = viewModel.ParkingNoteFormatted;
            viewModel.TitleNote = Properties.Resources.Parking;

            notePopup.Show(true);
            isTapped = false;
        }

        private async void PersonInCharge_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;

            // The modal page gets the project number and project date of the currently selected
            // dispatch.
            await Navigation.PushModalAsync(new PersonInChargePage(viewModel.Dispatch.ProjectNumber, viewModel.Dispatch.ProjectDate));

            isTapped = false;
        }

        private void ProjectItemView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on items that are not a DispatchModel return before touching the guard flag.
            if(!(e.ItemData is DispatchModel dispatch))
                return;
            if(isTapped)
                return;
            isTapped = true;

            viewModel.SetSelectedDispatch(dispatch);

            isTapped = false;
        }

        private void SendWorkOrderByEmail(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;
            contextMenuPopup.IsOpen = false;

            // The calendar page stays busy until the result alert is handled on the main thread.
            viewModel.CalendarPage.SetIsBusy(true);

            // The API call runs on a worker thread. The alert and the busy reset are marshalled
            // back with BeginInvokeOnMainThread because they touch the UI.
            Task.Run(() =>
            {
                var response = App.DranoLixApiClient
                    .SendWorkOrderByEmail(viewModel.Dispatch.ProjectNumber, viewModel.Dispatch.ProjectDate);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Success needs both a Success result and a true Data value; any other
                    // combination shows the error alert.
                    if(response.Result == Result.Success && response.Data)
                    {
                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Success,
                            string.Format(Properties.Resources.WorkOrderSentTo, App.CurrentUser.PersonelEmail),
                            Properties.Resources.Ok);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                            Properties.Resources.CantSentWorkOrder, Properties.Resources.Ok);
                    }

                    viewModel.CalendarPage.SetIsBusy(false);
                });
            });
            // The flag is cleared as soon as the work is queued, not when the send finishes, so
            // the guard covers only this method call.
            isTapped = false;
        }
        
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Opens the email and message menu without checking the guard flag.
            contextMenuPopup.IsOpen = true;
        }


        private async void Worker_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;

            await Navigation.PushModalAsync(new WorkerPage(viewModel.Dispatch.ProjectNumber, viewModel.Dispatch.ProjectDate));

            isTapped = false;
        }

        private async void WriteMessageClicked(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;
            // The context menu is closed before the modal page is pushed over it.
            contextMenuPopup.IsOpen = false;

            await Navigation.PushModalAsync(new WriteMessagePage(viewModel.Dispatch.Id));

            isTapped = false;
        }

        private void absencePancakeView_OnTapped(object sender, EventArgs e)
        {
            if(isTapped)
                return;
            isTapped = true;

            absencePopup.IsOpen = true;

            isTapped = false;
        }
    }
}
