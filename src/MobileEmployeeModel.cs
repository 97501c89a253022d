/*
 * Employee profile data: username, full and first names, and profile picture flag and value.
 */
namespace Pelberia.Mobile
{
    public class MobileEmployeeModel
    {
        public string Username { get; set; }
        public string CompleteName { get; set; }
        public string FirstName { get; set; }
        public bool HasProfilePicture { get; set; }
        public string ProfilePicture { get; set; }
    }
}
