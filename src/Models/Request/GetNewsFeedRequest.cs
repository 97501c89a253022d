/*
 * Flag asking the news-feed query to include preview data.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class GetNewsFeedRequest
    {
        public bool DataWithPreview { get; set; }
    }
}
