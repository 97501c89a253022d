/*
 * Bindable availability flag for one Saturday. Setting Available raises a change notification;
 * SaturdayDate is a plain property.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class AvailabilitySaturdayModel : BaseModel
    {
        private bool available;

        public bool Available
        {
            get => available;
            set
            {
                available = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime SaturdayDate { get; set; }
    }
}
