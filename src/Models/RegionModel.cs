/*
 * A region code and its display name.
 */
namespace Pelberia.Mobile.Models
{
    public class RegionModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

}
