/*
 * Worker on a site, built around a User, with role, job, absence, light-work, limitation and skill
 * data. The display values below are computed from Worker and App.CurrentUser on every read.
 */
using System.Collections.Generic;
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile
{
    public class WorkerModel
    {
        public int? AbsenceDateKeyEnd { get; set; }
        public int? AbsenceDateKeyStart { get; set; }
        public string AbsenceReason { get; set; }
        public bool BuildingMode { get; set; }
        public string BuildingName { get; set; }
        /// <summary>
        /// True only when the current user's EmployeeRoleId equals 2 and a permanent limitation
        /// text is present. App.CurrentUser must be set.
        /// </summary>
        public bool CanViewPermanentLimitation => App.CurrentUser.EmployeeRoleId == 2 && !string.IsNullOrEmpty(PermanentLimitation);
        /// <summary>
        /// Worker must be set before this property or ProfilePicture is read.
        /// </summary>
        public string CompleteName => Worker.FirstName + " " + Worker.LastName;
        public string ConstructionRoleName { get; set; }
        public string EmployeeRoleName { get; set; }
        public bool IsNewOnSite { get; set; }
        public string JobCategory { get; set; }
        public string JobName { get; set; }
        public string LastDispatchNumber { get; set; }
        public string LightWorkComments { get; set; }
        public int? LightWorkDateKeyEnd { get; set; }
        public int? LightWorkDateKeyStart { get; set; }
        public string LightWorkLimitationDescription { get; set; }
        public string PermanentLimitation { get; set; }
        public string PostName { get; set; }
        /// <summary>
        /// Builds the picture path from Worker.Username.
        /// </summary>
        public string ProfilePicture => "https://storage.example/profile-picture/" + Worker.Username + ".jpg";
        public string Sector { get; set; }
        public List<SkillModel> Skills { get; set; }
        public User Worker { get; set; }
    }
}
