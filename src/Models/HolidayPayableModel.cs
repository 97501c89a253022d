/*
 * A payable holiday: its name and an integer date key.
 */
namespace Pelberia.Mobile.Models
{
    public class HolidayPayableModel
    {
        public int DateKey { get; set; }
        public string Name { get; set; }
    }
}
