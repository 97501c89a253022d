/*
 * User account model with credentials, names, personal and professional cell phones, and a profile
 * picture flag.
 */
namespace Pelberia.Mobile
{
    public class User
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CellPhone { get; set; }
        public string ProfessionalCellPhone { get; set; }
        public bool HasProfilePicture { get; set; }
    }
}
