/*
 * Shows the hours-worked approvals for one project and work order and handles taps on each row's
 * buttons, which identify their row by an integer id in CommandParameter. The absence button
 * remembers the row id in currentId and opens reasonPicker. The picker's OK handler then assigns
 * the chosen reason to that row. The approve button refuses absence rows that have no reason code.
 * The update button opens a modal detail page. All four handlers share isTapped to ignore taps
 * while one is running.
 */
using System;
using System.Linq;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.HoursWorkedApprobation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursWorkedApprobationPage : ContentPage
    {
        #region Private

        private readonly HoursWorkedApprobationViewModel viewModel;
        #endregion

        #region Constructor
        public HoursWorkedApprobationPage(int projectId, string workOrder)
        {
        
            InitializeComponent();
            viewModel = new HoursWorkedApprobationViewModel(projectId, workOrder);
            BindingContext = viewModel;
        }
        #endregion
        #region Private

        /// <summary>
        /// Set by the absence button and read by the picker's OK handler, so the picker must be
        /// opened through that button for the reason to reach the right row.
        /// </summary>
        private int currentId;

        /// <summary>
        /// Stays set across the awaits in the async handlers, so taps made while an alert or modal
        /// push is pending return at once.
        /// </summary>
        private bool isTapped;
        #endregion

        #region Overrides

        protected override void OnAppearing()
        {
            // Runs on every appearance, including returning from the modal detail page.
            viewModel.ItemsSourcesRefresh();
        }
        #endregion

     
        #region Private

        private void BtnAbsence_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;

            var btnAbsence = sender as SfButton;
            if (btnAbsence == null) return;

            isTapped = true;

            currentId = (int)btnAbsence.CommandParameter;

            reasonPicker.IsOpen = true;

            isTapped = false;
        }

        private async void BtnApprove_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;

            var btnAboard = sender as SfButton;
            if (btnAboard == null) return;

            isTapped = true;
            var id = (int)btnAboard.CommandParameter;

            var hoursWorkedApprobation = viewModel.HoursWorkedApprobations.FirstOrDefault(x => x.Id == id);

            // The flag is cleared before returning, otherwise every later tap would be ignored.
            if (hoursWorkedApprobation.IsAbsence)
            {
                if (hoursWorkedApprobation.AbsenceCode == null)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.ChooseReasonAbsence, Properties.Resources.Ok);

                    isTapped = false;
                    return;
                }
            }

            viewModel.Approve(id);

            isTapped = false;
        }

        private void ReasonPicker_OnOkButtonClicked(object sender, SelectionChangedEventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            // NewValue is the selected ReasonAbsenceModel.
            var newReason = (ReasonAbsenceModel) e.NewValue;
            viewModel.ChangeReason(currentId, newReason.ReasonCode);

            // Refreshes the list so the row shows its new reason.
            viewModel.ItemsSourcesRefresh();
            isTapped = false;
        }

        private async void Update_OnClicked(object sender, EventArgs e)
        {
            if (isTapped) return;
            var btnAboard = sender as SfButton;
            if (btnAboard == null) return;

            isTapped = true;
            await Navigation.PushModalAsync(
                new HoursWorkedApprobationDetailPage((int) btnAboard.CommandParameter, viewModel.Reasons));

            isTapped = false;
        }
        #endregion
    }
}
