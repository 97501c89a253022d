/*
 * Holds an absence period as optional start and end date keys, with a reason.
 */
namespace Pelberia.Mobile
{
    public class AbsenceModel
    {
        public int? DateKeyEnd { get; set; }
        public int? DateKeyStart { get; set; }
        public string Reason { get; set; }
    }
}
