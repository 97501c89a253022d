/*
 * Copies a worker's full name and permanent limitation text into read-only properties for display.
 */
namespace Pelberia.Mobile.ViewModels.Profile
{
    public class PermanentLimitationViewModel : BaseViewModel
    {
        public PermanentLimitationViewModel(WorkerModel worker)
        {
            FullName = worker.CompleteName;
            PermanentLimitation = worker.PermanentLimitation;
        }

        public string FullName { get; }
        public string PermanentLimitation { get; }
    }
}
