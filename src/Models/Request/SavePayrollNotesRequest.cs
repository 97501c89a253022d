/*
 * Request body carrying payroll notes text.
 */
namespace Pelberia.Mobile.Models.Request
{
    public class SavePayrollNotesRequest
    {
        
        public string PayrollNotes { get; set; }
    }
}
