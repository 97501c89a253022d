/*
 * A user's yes or no attendance answer for an event, with the time it changed.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class EventAttendanceConfirmationModel
    {
        public bool Answer { get; set; }
        public DateTime ChangedOn { get; set; }
        public int EventId { get; set; }
        public int Id { get; set; }
        public string Username { get; set; }
    }
}
