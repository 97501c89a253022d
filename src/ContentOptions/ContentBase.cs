/*
 * Shared content fields: a version number, a description and optional video or document links.
 */
namespace Pelberia.Mobile.ContentOptions
{
    public class ContentBase
    {
        public int Version { get; set; }
        public string Description { get; set; }
        public string VideoUrl { get; set; }
        public string DocumentUrl { get; set; }
    }
}
