/*
 * Wraps a single string, CurfewLetter, with no other fields.
 */
namespace Pelberia.Mobile
{
    public class CurfewModel
    {
        public string CurfewLetter { get; set; }
    }
}
