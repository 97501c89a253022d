/*
 * Wraps a given worker list for binding, keeping the same list instance rather than a copy.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class WorkersRoleViewModel : BaseViewModel
    {
        public WorkersRoleViewModel(List<WorkerModel> workers)
        {
            Workers = workers;
        }

        public List<WorkerModel> Workers { get; }
    }
}
