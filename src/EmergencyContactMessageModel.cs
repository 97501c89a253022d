/*
 * Wraps a single emergency contact message string.
 */
namespace Pelberia.Mobile
{
    public class EmergencyContactMessageModel
    {
        public string Message { get; set; }
    }
}
