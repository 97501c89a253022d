/*
 * Holds one dispatch model as LastSchedule and raises a change notification through the base view
 * model on each assignment, so bound views update.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class WorkerListViewModel : BaseViewModel
    {
        #region Fields

        private DispatchModel lastSchedule;

        #endregion Fields

        #region Properties

        public DispatchModel LastSchedule
        {
            get => lastSchedule;
            set
            {
                // The field is stored before notifying so handlers that read LastSchedule see the
                // new value.
                lastSchedule = value;
                NotifyPropertyChanged(nameof(LastSchedule));
            }
        }

        #endregion Properties
    }
}
