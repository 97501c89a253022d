/*
 * Request model for a dispatch schedule by employee role, date key and username.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class DispatchScheduleFromEmployeeRoleRequest
    {
        public EmployeeRoleEnum EmployeeRole { get; set; }
        public int SelectedDateKey { get; set; }
        public string Username { get; set; }
    }
}
