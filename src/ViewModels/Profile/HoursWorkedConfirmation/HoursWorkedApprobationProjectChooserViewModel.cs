/*
 * Holds the project array handed in by the caller so a chooser view can bind to it; Projects
 * raises no change notification when reassigned.
 */
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation
{

	public class HoursWorkedApprobationProjectChooserViewModel : BaseViewModel
	{
        public HoursWorkedApprobationProjectChooserViewModel(HoursWorkedApprobationProjectModel[] projects)
        {
            Projects = projects;
        }

        public HoursWorkedApprobationProjectModel[] Projects { get; set; }

        public void ItemsSourcesRefresh()
        {
        }
    }
}
