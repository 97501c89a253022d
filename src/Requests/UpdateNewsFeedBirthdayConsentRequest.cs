/*
 * Request model that carries a single boolean consent value.
 */
namespace Pelberia.Mobile.Requests
{
    public class UpdateNewsFeedBirthdayConsentRequest
    {
        public bool Consent { get; set; }
    }
}
