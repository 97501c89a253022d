/*
 * Dispatch for a project date, with its notes, address and sector. Only NotViewCount raises a
 * change notification, so it can update after load while the other fields keep their loaded values
 * in bound views.
 */
using System;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DispatchModel : BaseModel
    {
        private int notViewCount;
        public bool BuildingMode { get; set; }
        public string BuildingName { get; set; }
        public string ChiefNote { get; set; }
        public string DispatchNumber { get; set; }
        public string EmployeeNumber { get; set; }
        public int Id { get; set; }
        public string ImportantNote { get; set; }

        public int NotViewCount
        {
            get => notViewCount;
            set
            {
                notViewCount = value;
                NotifyPropertyChanged();
            }
        }

        public string ParkingNote { get; set; }
        public string ProjectAddress { get; set; }
        public DateTime ProjectDate { get; set; }
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public string ProjectTime { get; set; }
        /// <summary>
        /// A null or empty ProjectTime gives an empty string; otherwise the text is passed through
        /// DisplayTimeHelper.WithoutSeconds.
        /// </summary>
        public string ProjectTimeFormatted => string.IsNullOrEmpty(ProjectTime) ? string.Empty : DisplayTimeHelper.WithoutSeconds(ProjectTime);
        public string Sector { get; set; }
    }
}
