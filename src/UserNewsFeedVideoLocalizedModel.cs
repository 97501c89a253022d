/*
 * Same shape as the event video log but keyed by news feed id: playback position, total length,
 * username and context Guid.
 */
using System;

namespace Pelberia.Mobile
{
    public class UserNewsFeedVideoLocalizedModel
    {
        public int NewsFeedId { get; set; }
        public long ContentPosition { get; set; }
        public long TotalContent { get; set; }
        public string Username { get; set; }
        public Guid ContextId { get; set; }
    }
}
