/*
 * Request body carrying a single message Id.
 */
namespace Pelberia.Mobile
{
    public class UpdateMessageToReadRequest
    {
        public int Id { get; set; }
    }
}
