/*
 * Request to like or unlike an item for a user.
 */
namespace Pelberia.Mobile.Models
{
    public class NewsFeedLikeRequest
    {
        public bool Liked { get; set; }
        public string Username { get; set; }
    }
}
