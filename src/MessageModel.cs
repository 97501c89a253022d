/*
 * Message record with a subject, a body, an optional dispatch id and created and changed audit
 * fields.
 */
using System;

namespace Pelberia.Mobile
{
    public class MessageModel
    {
        public int Id { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public int? DispatchId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string ChangedBy { get; set; }
        public DateTime ChangedOn { get; set; }
    }
}
