/*
 * Request body holding a new password.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class ChangePasswordRequest
    {
        public string Password { get; set; }
    }
}
