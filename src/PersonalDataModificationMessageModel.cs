/*
 * Message text paired with the username it concerns.
 */
namespace Pelberia.Mobile
{
    public class PersonalDataModificationMessageModel
    {
        public string Message { get; set; }
        public string Username { get; set; }
    }
}
