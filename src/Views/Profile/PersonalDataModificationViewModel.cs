/*
 * Prepares the personal data edit form. The constructor copies the current user's contact fields
 * and formatted hire date into bindable properties and loads the sweater size choices from the
 * API. The copies are snapshots: the plain auto properties raise no change notifications, so only
 * HasPicture and Picture update the view when set later.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile.Views.Profile
{
    public class PersonalDataModificationViewModel : BaseViewModel
    {
        private bool hasPicture;
        private ImageSource picture;

        public PersonalDataModificationViewModel()
        {
            Email = App.CurrentUser.PersonelEmail;
            Address = App.CurrentUser.Address;
            City = App.CurrentUser.City;
            PostalCode = App.CurrentUser.PostalCode;
            CellPhone = App.CurrentUser.CellPhone;
            StoreEmail = App.CurrentUser.StoreEmail;
            // Zero-padded day, then zero-padded month, then four-digit year, joined by dashes.
            HiringDateFormatted = App.CurrentUser.HireDate.ToString("dd-MM-yyyy");

            // Fetched synchronously while constructing. Because the property is getter-only, the
            // list can be replaced only here, though its items can still change.
            SweaterSizes = App.DranoLixApiClient.GetAllSweaterSizes().Data.ToList();
        }

        public string Address { get; set; }

        public string CellPhone { get; set; }

        public string City { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// This class sets neither HasPicture nor Picture; whoever assigns them relies on these
        /// setters to notify the view.
        /// </summary>
        public bool HasPicture
        {
            get => hasPicture;
            set
            {
                hasPicture = value;
                NotifyPropertyChanged(nameof(HasPicture));
            }
        }

        public string HiringDateFormatted { get; set; }

        public ImageSource Picture
        {
            get => picture;
            set
            {
                picture = value;
                NotifyPropertyChanged(nameof(Picture));
            }
        }

        public string PostalCode { get; set; }
        
        public string StoreEmail { get; set; }

        public List<SweaterSizeModel> SweaterSizes { get; }
    }
}
