/*
 * Request model with start and end date keys and a region string.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class GetConcretePouringRequest
    {
        public int StartDateKey { get; set; }
        public int EndDateKey { get; set; }
        public string Region { get; set; }
    }
}
