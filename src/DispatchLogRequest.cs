/*
 * Request that carries a single DispatchId value.
 */
namespace Pelberia.Mobile
{
    public class DispatchLogRequest
    {
        public int DispatchId { get; set; }
    }
}
