/*
 * Contact directory entry with computed display and search names.
 */
namespace Pelberia.Mobile.Models
{
    public class ContactModel
    {
        public string CellPhone { get; set; }
        /// <summary>
        /// Shown as "LASTNAME, FirstName". A null LastName throws when this property is read.
        /// </summary>
        public string CompleteName => $"{LastName.ToUpper()}, {FirstName}";
        public string CompleteNameSearch => $"{FirstName} {LastName}";
        public int ContactGroupId { get; set; }
        public string Email { get; set; }
        public string Extension { get; set; }

        public string ExtensionFormat
        {
            // Returns empty when there is no extension; otherwise the number is inserted into a
            // localized resource format.
            get
            {
                if (string.IsNullOrEmpty(Extension))
                    return string.Empty;
                else
                    return string.Format(Properties.Resources.Extension, Extension);
            }
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Role { get; set; }
    }
}
