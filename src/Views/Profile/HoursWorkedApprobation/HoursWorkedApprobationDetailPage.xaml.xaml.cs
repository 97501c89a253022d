/*
 * Edits and approves one worked-hours record in a modal page. The constructor builds the view
 * model from an id and the absence reasons, binds it, and gives it this page's time-picker OK and
 * Cancel handlers. A single shared time picker serves five time fields: each tap handler stores
 * its field in currentTime and opens the picker at the tapped value, and the OK handler writes the
 * chosen time back to that field. Switch and list-picker handlers push changes into the view
 * model, and Approve_Clicked checks the entry before saving and closing the page.
 */
using System;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Pickers;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.HoursWorkedApprobation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursWorkedApprobationDetailPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and also set as BindingContext, so the XAML bindings and
        /// these handlers work on the same record.
        /// </summary>
        readonly HoursWorkedApprobationDetailViewModel viewModel;
        /// <summary>
        /// Holds the Enums.WorkSchedule value, cast to int, of the field the time picker is
        /// editing; each tap handler sets it before the picker opens, and TimePickerOkClick reads
        /// it.
        /// </summary>
        int currentTime;
        /// <summary>
        /// Reentry guard: Approve_Clicked keeps it set across its awaits, so a second tap during an
        /// alert or a save returns at once, and TimePickerTapped also returns early while it is
        /// set.
        /// </summary>
        bool isTapped;

        public HoursWorkedApprobationDetailPage(int id, System.Collections.Generic.List<ReasonAbsenceModel> reasons)
        {
            InitializeComponent();

            viewModel = new HoursWorkedApprobationDetailViewModel(id, reasons);

            // The commands live on the view model but the picker lives on this page, so the page
            // supplies the handlers that open and close it.
            viewModel.TimePickerOkCommand = new Command(TimePickerOkClick);

            viewModel.TimePickerCancelCommand = new Command(TimePickerCancelClick);


            BindingContext = viewModel;
        }

        void _PopupReason_Tapped(object sender, EventArgs e)
        {
            reasonPicker.IsOpen = true;
        }

        void ActivityPicker_OnOkButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            // NewValue is cast straight to WorkerActivityModel, so the activity picker's items
            // must be of that type; only the Id is passed on.
            viewModel.SetWorkerActivity(((WorkerActivityModel)e.NewValue).Id);
        }

        async void Approve_Clicked(object sender, EventArgs e)
        {
            if (isTapped) return;

            isTapped = true;
            // An absence needs a reason code; the flag is cleared before returning so the user can
            // pick a reason and tap again.
            if (viewModel.HoursWorkedApprobation.IsAbsence)
            {
                if (!viewModel.HoursWorkedApprobation.AbsenceCode.HasValue)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.ChooseReasonAbsence, Properties.Resources.Ok);
                    isTapped = false;
                    return;
                }
            }
            // The time check runs before Approve, and only a successful Approve closes the modal;
            // otherwise an error is shown and the page stays open.
            if (viewModel.CheckTime())
            {
                if (viewModel.Approve())
                {
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation, Properties.Resources.Ok);
                }
            }
            else { await DisplayAlert(Properties.Resources.Error, Properties.Resources.TimeEntryError, Properties.Resources.Ok); }

            // Cleared on the save and time-error paths once the alert or navigation has finished.
            isTapped = false;
        }


        bool CheckTimeEndAM()
        {
            return true;
        }

        bool CheckTimeEndPM()
        {
            return true;
        }

        bool CheckTimeStartAM()
        {
            return true;
        }

        bool CheckTimeStartPM()
        {
            return true;
        }

        void PopupActivity_Tapped(object sender, EventArgs e)
        {
            activityPicker.IsOpen = true;
        }

        void ReasonPicker_OnOkButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            // Cast like the activity picker; only the ReasonCode reaches the view model.
            viewModel.SetAbsence(((ReasonAbsenceModel)e.NewValue).ReasonCode);
        }

        void SfSwitchAm_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            // A null NewValue is skipped; any set state recalculates the hours.
            if (e.NewValue.HasValue)
                viewModel.CalculateHoursWorkedApprobation();
        }

        void SfSwitchIsAbsence_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            if (e.NewValue.HasValue)
                viewModel.RefreshHoursWorkedApprobation();
        }

        void SfSwitchIsPension_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            // Pension and traveling exclude each other: turning one on clears the other, while
            // turning one off changes nothing.
            if (e.NewValue.HasValue)
                if (e.NewValue.Value)
                    viewModel.HoursWorkedApprobation.IsTraveling = false;
        }

        void SfSwitchIsTraveling_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            if (e.NewValue.HasValue)
                if (e.NewValue.Value)
                    viewModel.HoursWorkedApprobation.IsPension = false;
        }

        void SfSwitchLunch_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            if (e.NewValue.HasValue)
                viewModel.CalculateHoursWorkedApprobation();
        }

        void SfSwitchPm_OnStateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            if (e.NewValue.HasValue)
                viewModel.CalculateHoursWorkedApprobation();
        }

        void TimePickerCancelClick()
        {
            timePicker.IsOpen = false;
        }

        void TimePickerEndAMTapped(object sender, EventArgs e)
        {
            currentTime = (int)Enums.WorkSchedule.timeendam;
            TimePickerTapped(e);
        }

        void TimePickerEndPMTapped(object sender, EventArgs e)
        {
            currentTime = (int)Enums.WorkSchedule.timeendpm;
            TimePickerTapped(e);
        }

        void TimePickerOkClick()
        {
            timePicker.IsOpen = false;
            // Picks which field gets the picker's time as a string, for example 8 h 30 min as
            // "08:30:00"; the four work-period fields also recalculate the hours, but transport
            // time gain does not.
            switch (currentTime)
            {
                case (int)Enums.WorkSchedule.timestartam:
                    if (CheckTimeStartAM())
                    {
                        viewModel.HoursWorkedApprobation.TimeStartAM = timePicker.Time.ToString();
                        viewModel.CalculateHoursWorkedApprobation();
                    }
                    break;
                case (int)Enums.WorkSchedule.timeendam:
                    if (CheckTimeEndAM())
                    {
                        viewModel.HoursWorkedApprobation.TimeEndAM = timePicker.Time.ToString();
                        viewModel.CalculateHoursWorkedApprobation();
                    }
                    break;
                case (int)Enums.WorkSchedule.timestartpm:
                    if (CheckTimeStartPM())
                    {        
                        viewModel.HoursWorkedApprobation.TimeStartPM = timePicker.Time.ToString();
                        viewModel.CalculateHoursWorkedApprobation();
                    }
                    break;
                case (int)Enums.WorkSchedule.timeendpm:
                    if (CheckTimeEndPM())
                    {
                        viewModel.HoursWorkedApprobation.TimeEndPM = timePicker.Time.ToString();
                        viewModel.CalculateHoursWorkedApprobation();
                    }
                    break;
                case (int)Enums.WorkSchedule.transporttimegain:
                    viewModel.HoursWorkedApprobation.TransportTimeGainStr = timePicker.Time.ToString();
                    break;
            }

            // Assigning the result of Clone back to the property runs its setter after every OK,
            // even when currentTime matches no case.
            viewModel.HoursWorkedApprobation = viewModel.HoursWorkedApprobation.Clone();
        }

        void TimePickerStartAMTapped(object sender, EventArgs e)
        {
            currentTime = (int)Enums.WorkSchedule.timestartam;
            TimePickerTapped(e);
        }

        void TimePickerStartPMTapped(object sender, EventArgs e)
        {
            currentTime = (int)Enums.WorkSchedule.timestartpm;
            TimePickerTapped(e);
        }

        void TimePickerTapped(EventArgs e)
        {
            if (isTapped) return;

            // Only TappedEventArgs carry the field's value, so any other event args leave the
            // picker closed.
            var t = e as TappedEventArgs;

            if (t == null) return;

            // A null or empty parameter opens the picker at "00:00:00"; otherwise the text must be
            // something TimeSpan.Parse accepts, such as "07:45:00", or Parse throws.
            var time = string.IsNullOrEmpty(t.Parameter?.ToString()) ? "00:00:00" : t.Parameter.ToString();

            isTapped = true;
            // Transport time gain is picked minute by minute, while the work periods step in
            // quarter hours, so the picker offers minutes 0, 15, 30 and 45.
            timePicker.MinuteInterval = currentTime == (int)Enums.WorkSchedule.transporttimegain ? 1 : 15;
            timePicker.Time = TimeSpan.Parse(time);
            timePicker.IsOpen = true;
            isTapped = false;
        }

        void TimePickerTransportTimeGainTapped(object sender, EventArgs e)
        {
            currentTime = (int)Enums.WorkSchedule.transporttimegain;
            TimePickerTapped(e);
        }
    }
}
