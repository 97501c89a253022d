/*
 * Request body with a content search query string.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class ContentSearchRequest
    {
        public string SearchQuery { get; set; }
    }
}
