/*
 * An absence reason code with its description.
 */
namespace Pelberia.Mobile.Models
{
    public class ReasonAbsenceModel
    {
        public int ReasonCode { get; set; }
        public string Description { get; set; }
    }
}
