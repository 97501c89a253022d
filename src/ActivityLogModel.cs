/*
 * Record of one activity: its ActivityEnum code, who created and changed it and when, and a
 * free-text value.
 */
using System;

namespace Pelberia.Mobile
{
    public class ActivityLogModel
    {
        public ActivityEnum ActivityId { get; set; }
        public string ChangedBy { get; set; }
        public DateTime ChangedOn { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public int DateKey { get; set; }
        /// <summary>
        /// Nullable, so an activity can carry no related id.
        /// </summary>
        public int? RelatedId { get; set; }
        public int TimeAltKey { get; set; }
        public string Username { get; set; }
        public string Value { get; set; }
    }
}
