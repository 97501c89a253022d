/*
 * Backs a calendar pay stub screen for one date key given at construction. ItemSourceRefresh, the
 * ICalendarViewModel refresh hook, hides the PDF view and reloads the stubs from the API.
 * Assigning PayStubs also recomputes PayStubExist, so the empty-state flag and the list always
 * change together.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Views.Profile.Calendar;

namespace Pelberia.Mobile.Views.Profile
{
    public class PayStubViewModel : ViewModels.BaseViewModel, ICalendarViewModel
    {
        /// <summary>
        /// Key passed to GetPayStubs on every refresh; it is fixed for the lifetime of the view
        /// model.
        /// </summary>
        private readonly int selectedDateKey;
        private bool payStubExist;
        private List<PayStubModel> payStubs;
        private bool showPdf;

        public PayStubViewModel(int selectedDateKey)
        {
            this.selectedDateKey = selectedDateKey;
        }

        public CalendarPage CalendarPage { get; set; }

        public bool PayStubExist
        {
            get => payStubExist;
            set
            {
                payStubExist = value;
                NotifyPropertyChanged(nameof(PayStubExist));
            }
        }

        public List<PayStubModel> PayStubs
        {
            get => payStubs;
            set
            {
                payStubs = value;
                // Null and empty lists both count as having no stubs. For example, an empty result
                // sets PayStubExist to false before the PayStubs change is raised.
                PayStubExist = value != null && value.Count != 0;
                NotifyPropertyChanged(nameof(PayStubs));
            }
        }

        public bool ShowPdf
        {
            get => showPdf;
            set
            {
                showPdf = value;
                NotifyPropertyChanged(nameof(ShowPdf));
            }
        }

        public void ItemSourceRefresh()
        {
            ShowPdf = false;
            PayStubs = App.DranoLixApiClient.GetPayStubs(selectedDateKey).Data.ToList();
        }

        public void ReduceAlertCount()
        {
        }
    }
}
