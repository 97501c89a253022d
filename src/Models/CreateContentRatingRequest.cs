/*
 * Request body for rating a content item on behalf of a user.
 */
namespace Pelberia.Mobile.Models
{
    public class CreateContentRatingRequest
    {
        public int ContentId { get; set; }
        public string Username { get; set; }
        public double Rating { get; set; }
    }
}
