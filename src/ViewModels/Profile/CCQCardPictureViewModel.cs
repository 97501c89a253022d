/*
 * Holds an optional card expiration date for a picker, bounded to a window ten years either side
 * of the day the instance is created.
 */
using System;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class CCQCardPictureViewModel : BaseViewModel
    {
        public DateTime? ExpirationDate
        {
            get => expirationDate;
            set
            {
                expirationDate = value;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        /// <summary>
        /// Computed once per instance from the local date, so the range does not move if the
        /// instance outlives a day change.
        /// </summary>
        public DateTime MaxDate { get; } = DateTime.Today.AddYears(10);

        public DateTime MinDate { get; } = DateTime.Today.AddYears(-10);

        public bool ShowButton { get; } = true;

        private DateTime? expirationDate;
    }
}
