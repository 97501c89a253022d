/*
 * User shown for a concrete pouring. ProfilePicture builds a picture path from Username, and
 * HasProfilePicture is kept as a separate flag.
 */
namespace Pelberia.Mobile
{
    public class ConcretePouringUserModel
    {      
        public string CellPhone { get; set; }
        public string EmployeeRoleName { get; set; }
        public string FirstName { get; set; }
        public bool HasProfilePicture { get; set; }
        public string LastName { get; set; }
        public string ProfilePicture => "https://storage.example/profile-picture/" + Username + ".jpg";
        public string Username { get; set; }
    }
}
