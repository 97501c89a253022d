/*
 * Lists the hours-worked records awaiting approval for one project and work order. The constructor
 * loads absence reasons and a count from the API. ItemsSourcesRefresh then fetches the records,
 * fills each one's absence description from those reasons, and derives the project code, project
 * name and HasItem from the result. Approve and ChangeReason each send a single change to the API,
 * and Approve also drops the record from the bound collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.DataSource.Extensions;
using Pelberia.Mobile.Models;
using Resources = Pelberia.Mobile.Properties.Resources;
namespace Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation
{
    public class HoursWorkedApprobationViewModel : BaseViewModel
    {
        /// <summary>
        /// Fixed at construction, unlike workOrder, which can be replaced through WorkOrder and is
        /// read by each refresh.
        /// </summary>
        private readonly int projectId;

        private bool hasItem;
        private ObservableCollection<HoursWorkedApprobationModel> hoursWorkedApprobations;
        private string projectCode;
        private string projectName;
        private string workOrder;

        public HoursWorkedApprobationViewModel(int projectId, string workOrder)
        {
            this.projectId = projectId;
            this.workOrder = workOrder;
            Reasons = App.DranoLixApiClient.GetAllReasonAbsence().Data.ToList();
            // Fetched only here, for the constructor's project and work order, and the property
            // raises no change notification.
            SolvafenCount = App.DranoLixApiClient.GetHoursWorkedApprobationCount(projectId, workOrder).Data;
        }

        public bool HasItem
        {
            get
            {
                return hasItem;
            }
            set
            {
                hasItem = value;
                NotifyPropertyChanged("HasItem");
            }
        }
        public ObservableCollection<HoursWorkedApprobationModel> HoursWorkedApprobations
        {
            get
            {
                return hoursWorkedApprobations;
            }
            set
            {
                hoursWorkedApprobations = value;
                NotifyPropertyChanged("HoursWorkedApprobations");
            }
        }
        public int SolvafenCount { get; set; }
        public string ProjectCode
        {
            get
            {
                return projectCode;
            }
            set
            {
                projectCode = value;
                NotifyPropertyChanged("ProjectCode");
            }
        }
        public string ProjectName
        {
            get
            {
                return projectName;
            }
            set
            {
                projectName = value;
                NotifyPropertyChanged("ProjectName");
            }
        }
        public List<ReasonAbsenceModel> Reasons { get; set; }
        public string WorkOrder
        {
            get
            {
                return workOrder;
            }
            set
            {
                workOrder = value;
                NotifyPropertyChanged("WorkOrder");
            }
        }

        /// <summary>
        /// Needs ItemsSourcesRefresh to have run so that HoursWorkedApprobations exists. Sends a
        /// one-item list to the bulk approve call, then removes the matching record locally, which
        /// updates bound lists without a reload. If no local record has the id, Remove receives
        /// null and the collection is left unchanged.
        /// </summary>
        public void Approve(int id)
        {
            App.DranoLixApiClient.ApproveAllHoursWorked(new List<int>() { id });
            HoursWorkedApprobationModel hoursWorkedApprobation = HoursWorkedApprobations.FirstOrDefault(x => x.Id == id);
            HoursWorkedApprobations.Remove(hoursWorkedApprobation);
        }
        /// <summary>
        /// Changes only the server; the record in HoursWorkedApprobations keeps its old code and
        /// description until ItemsSourcesRefresh reloads the list.
        /// </summary>
        public void ChangeReason(int currentId, int reasonCode)
        {
            App.DranoLixApiClient.ChangeAbsenceReasonHoursWorkedApprobation(currentId, reasonCode);
        }
        /// <summary>
        /// Descriptions are filled in before the list becomes an ObservableCollection, so the view
        /// sees them on the first bind. Reasons must already be loaded, which the constructor
        /// ensures.
        /// </summary>
        public void ItemsSourcesRefresh()
        {
            List<HoursWorkedApprobationModel> hoursWorkedApprobations = App.DranoLixApiClient.GetHoursWorkedApprobation(projectId, workOrder).Data.ToList();
            hoursWorkedApprobations.ForEach(x =>
            {
                x.AbsenceReasonDescription = x.AbsenceCode.HasValue ? Reasons.Find(r => r.ReasonCode == x.AbsenceCode).Description : Resources.AbsenceNotDefined;
            });
            HoursWorkedApprobations = hoursWorkedApprobations.ToObservableCollection();

            // Code and name are taken from the first record of the list fetched for this
            // projectId. An empty result clears them and sets HasItem false.
            if (HoursWorkedApprobations == null || HoursWorkedApprobations.Count == 0)
            {
                ProjectCode = string.Empty;
                ProjectName = string.Empty;
                HasItem = false;
            }
            else
            {
                ProjectCode = HoursWorkedApprobations[0].ProjectCode;
                ProjectName = HoursWorkedApprobations[0].ProjectName;
                HasItem = true;
            }
        }
    }
}
