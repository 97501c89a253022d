/*
 * Prepares read-only display text for a worker's light work period: the name, start and end dates
 * and the limitation description, all computed once from the worker.
 */
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class LightWorkInfoViewModel : BaseViewModel
    {
        public LightWorkInfoViewModel(WorkerModel worker)
        {
            FullName = worker.CompleteName;
            StartDate = FormatDateKey(worker.LightWorkDateKeyStart);
            EndDate = FormatDateKey(worker.LightWorkDateKeyEnd);
            // Comments, when non-empty, follow the description after a newline.
            LimitationDescription = string.IsNullOrEmpty(worker.LightWorkComments)
                ? worker.LightWorkLimitationDescription
                : worker.LightWorkLimitationDescription + "\n" + worker.LightWorkComments;
        }

        public string FullName { get; }
        public string StartDate { get; }
        public string EndDate { get; }
        public string LimitationDescription { get; }

        private static string FormatDateKey(int? dateKey)
        {
            // A missing date key shows as a dash; otherwise the key is converted and formatted as
            // year-month-day.
            return dateKey.HasValue ? DateTimeHelper.ConvertFromDateKey(dateKey.Value).ToString("yyyy-MM-dd") : "-";
        }
    }
}
