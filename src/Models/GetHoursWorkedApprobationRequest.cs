/*
 * Request selecting approval records by project id and work order.
 */
namespace Pelberia.Mobile.Models
{
    public class GetHoursWorkedApprobationRequest
    {
        public int ProjectId { get; set; }
        public string WorkOrder { get; set; }
    }
}
