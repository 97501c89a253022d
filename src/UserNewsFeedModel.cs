/*
 * Pairs a username with a news feed item id, as plain data only.
 */
namespace Pelberia.Mobile
{
    public class UserNewsFeedModel
    {
        public string Username { get; set; }
        public int NewsFeedId { get; set; }
    }
}
