/*
 * Flag asking the events query to include preview data.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class GetEventsRequest
    {
        public bool DataWithPreview { get; set; }
    }


}
