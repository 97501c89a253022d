/*
 * Upload request for a card image plus its entity data. The constructor always creates the entity
 * and stamps the username on it, so it is non-null until someone reassigns it.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class PostCCQCardRequest
    {
        #region Constructor

        public PostCCQCardRequest(string username)
        {
            CCQCardEntity = new CCQCardEntity();
            CCQCardEntity.Username = username;
        }

        #endregion 

        public CCQCardEntity CCQCardEntity { get; set; }
        public byte[] CCQCardImage { get; set; }
    }
}
