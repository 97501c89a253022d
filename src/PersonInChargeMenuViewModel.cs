/*
 * Exposes state for a menu shown to a person in charge: three commands that other code assigns, a
 * flag read once at construction, and an alert flag refreshed on demand from the count of
 * hours-worked approvals.
 */
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PersonInChargeMenuViewModel : ViewModels.BaseViewModel
    {
        private bool hasApprobationAlert;

        public PersonInChargeMenuViewModel()
        {
            // The property is get-only, so this value is fixed for the life of the view model.
            IsApprobationSolvafenActive = App.DranoLixApiClient.IsApprobationSolvafenActive().Data;
        }
        public Command ConcretePouringPlanningCommand { get; set; }
        public bool HasApprobationAlert
        {
            get
            {
                return hasApprobationAlert;
            }
            set
            {
                hasApprobationAlert = value;
                NotifyPropertyChanged(nameof(HasApprobationAlert));
            }
        }

        public Command HoursWorkedApprobationCommand { get; set; }
        public bool IsApprobationSolvafenActive { get; }
        public Command SiteOpenSaturdayCommand { get; set; }
        public void SetHasApprobationAlert()
        {
            ResultData<int> result = App.DranoLixApiClient.GetHoursWorkedApprobationAlertCount();
            // When the call fails, HasApprobationAlert keeps its previous value. When it succeeds,
            // any count above zero turns the alert on.
            if (result.Result == Result.Success)
            {
                HasApprobationAlert = result.Data > 0;
            }
        }
    }
}
