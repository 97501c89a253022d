/*
 * Request carrying the username for a project lookup of hours-worked approvals.
 */
namespace Pelberia.Mobile.Models
{
    public class GetHoursWorkedApprobationProjectRequest
    {
        public string Username { get; set; }
    }
}
