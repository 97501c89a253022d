/*
 * Subject and body of a log report to send.
 */
namespace Pelberia.Mobile.Models
{
    public class SendLogRequest
    {
        public string Body { get; set; }
        public string Subject { get; set; }
    }
}
