/*
 * Carries a login reply's access token, expiry value and user settings.
 */
namespace Pelberia.Mobile
{
    public class LoginResult
    {
        public string AccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public UserWithSettings User { get; set; }
    }
}
