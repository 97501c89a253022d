/*
 * Saturday availability status with a CanAnswer flag. Replacing the AvailabilitySaturday object
 * raises a change here, while toggling its Available flag raises the change on that inner object.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class StatusAvailabilitySaturdayModel : BaseModel
    {
        private AvailabilitySaturdayModel availabilitySaturday;
        public bool CanAnswer { get; set; }
        public DateTime SaturdayDate { get; set; }

        public AvailabilitySaturdayModel AvailabilitySaturday
        {
            get => availabilitySaturday;
            set
            {
                availabilitySaturday = value;
                NotifyPropertyChanged();
            }
        }
    }
}
