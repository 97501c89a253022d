/*
 * Entry of BirthdayView's list, which shows only CompleteName; the other fields describe the
 * profile picture.
 */
namespace Pelberia.Mobile
{
    public class BirthdayModel
    {
        public string Username { get; set; }
        public string CompleteName { get; set; }
        public bool HasProfilePicture { get; set; }
        public string ProfilePicture { get; set; }
    }
}
