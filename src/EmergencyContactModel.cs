/*
 * Bindable emergency contact whose seven properties each raise a change notification when set.
 * DeepCopy gives a separate instance, so changes made to the copy leave the original and its
 * bindings untouched.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class EmergencyContactModel : BaseModel
    {
        private string cellPhone;
        private string firstName;
        private string homePhone;
        private int id;
        private string lastName;
        private string otherPhone;
        private string relationShip;
        public string CellPhone
        {
            get => cellPhone;
            set
            {
                cellPhone = value;
                NotifyPropertyChanged();
            }
        }

        public string FirstName
        {
            get => firstName;
            set
            {
                firstName = value;
                NotifyPropertyChanged();
            }
        }

        public string HomePhone
        {
            get => homePhone;
            set
            {
                homePhone = value;
                NotifyPropertyChanged();
            }
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                NotifyPropertyChanged();
            }
        }

        public string LastName
        {
            get => lastName;
            set
            {
                lastName = value;
                NotifyPropertyChanged();
            }
        }

        public string OtherPhone
        {
            get => otherPhone;
            set
            {
                otherPhone = value;
                NotifyPropertyChanged();
            }
        }

        public string RelationShip
        {
            get => relationShip;
            set
            {
                relationShip = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Creates a new instance and copies all seven properties. Strings are immutable, so this
        /// field-by-field copy shares nothing that can change. The new object's setters raise
        /// notifications before anything can subscribe to it. The model argument must not be null,
        /// because its properties are read directly.
        /// </summary>
        public static EmergencyContactModel DeepCopy(EmergencyContactModel model)
        {
            return new EmergencyContactModel
            {
                CellPhone = model.CellPhone, 
                Id = model.Id, 
                OtherPhone = model.OtherPhone, 
                RelationShip = model.RelationShip, 
                LastName = model.LastName, 
                FirstName = model.FirstName, 
                HomePhone = model.HomePhone
            };
        }
    }
}
