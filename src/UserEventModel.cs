/*
 * Pairs a username with an event id, as plain data with no behavior.
 */
namespace Pelberia.Mobile
{
    public class UserEventModel
    {
        public string Username { get; set; }
        public int EventId { get; set; }
    }
}
