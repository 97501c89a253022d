/*
 * Request body carrying the chosen sweater size id.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class ChangePersonalInformationsRequest
    {
        public int SweaterSizeId { get; set; }
    }
}
