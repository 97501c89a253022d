/*
 * Request model that carries banked time and total payable as doubles.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class PayrollTimesheetSendRequest
    {
        public double BankedTime { get; set; }
        public double TotalPayable { get; set; }
    }
}
