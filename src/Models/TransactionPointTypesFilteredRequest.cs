/*
 * Request filtering point transaction types by region.
 */
namespace Pelberia.Mobile.Models
{
    public class TransactionPointTypesFilteredRequest
    {
        public RegionEnum Region { get; set; }
    }
}
