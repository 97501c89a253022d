/*
 * Request body with a single StoreEmail value.
 */
namespace Pelberia.Mobile
{
    public class StoreEmailPutRequest
    {
        public string StoreEmail { get; set; }
    }
}
