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

        private DateTime? expirationDate;
    }
}
