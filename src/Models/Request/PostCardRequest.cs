/*
 * Upload request for front and back card images plus card data. The constructor creates the
 * CardEntity with the username already set, so callers only fill in the remaining fields.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class PostCardRequest
    {
        #region Constructor

        public PostCardRequest(string username)
        {
            CardEntity = new CardEntity();
            CardEntity.Username = username;
        }

        #endregion 

        public byte[] BackCardImage { get; set; }
        public CardEntity CardEntity { get; set; }
        public byte[] FrontCardImage { get; set; }

    }
}
