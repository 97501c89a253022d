/*
 * Extends User with profile and settings data: contact and address fields, job and role
 * descriptors, hire date, time clock type and a set of boolean switches. It has no logic and every
 * member is a plain auto-property, so unset values read as null for strings and nullable types,
 * false for bools, zero for JobCategoryId and DateTime.MinValue for HireDate.
 */
using System;

namespace Pelberia.Mobile
{
    public class UserWithSettings : User
    {
        public string Id { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string PersonelEmail { get; set; }
        public string StoreEmail { get; set; }
        public string JobCategory { get; set; }
        public string JobName { get; set; }
        public string PostName { get; set; }
        public string Region { get; set; }
        /// <summary>
        /// EmployeeRoleId and SweaterSizeId are nullable, so null means no value, while
        /// JobCategoryId is a plain int that reads zero when unset.
        /// </summary>
        public int? EmployeeRoleId { get; set; }
        public int JobCategoryId { get; set; }
        public int? SweaterSizeId { get; set; }
        public DateTime HireDate { get; set; }
        public bool? T4Read { get; set; }
        public TimeClockTypeEnum TimeClockType { get; set; }
        public bool AccessStatsMobile { get; set; }
        public bool BetaIOSTester { get; set; }
        public bool CanApproveHoursWorked { get; set; }
        public bool DataWithPreview { get; set; }
        public bool ForceAssistantSurintendant { get; set; }
        public bool ForceConcretePouring { get; set; }
        public bool ForceSuperintendant { get; set; }
        public bool ForceSurintendant { get; set; }
        public bool HasBankedTime { get; set; }
        public bool HasSaveProfilePicture { get; set; }
        public bool IsForgotPassword { get; set; }
        public bool JobCategoryIsAdmin { get; set; }
        public bool JobCategoryIsSite { get; set; }
        public bool MobileTestUi { get; set; }
    }
}
