/*
 * Links one message to one username, with a notify flag, an optional read time, an active flag and
 * created and changed audit fields.
 */
using System;

namespace Pelberia.Mobile
{
    public class MessagesUsersModel
    {
        public int Id { get; set; }
        public int MessageId { get; set; }
        public string Username { get; set; }
        public bool Notify { get; set; }
        public DateTime? ReadOn { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ChangedOn { get; set; }
        public string ChangedBy { get; set; }
    }
}
