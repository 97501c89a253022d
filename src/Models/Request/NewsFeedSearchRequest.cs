/*
 * Request body with a news-feed search query string.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class NewsFeedSearchRequest
    {
        public string SearchQuery { get; set; }
    }
}
