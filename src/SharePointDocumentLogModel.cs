/*
 * Log record that links a document's name and unique id to a username.
 */
namespace Pelberia.Mobile
{
    public class SharePointDocumentLogModel
    {
        public string DocumentName { get; set; }
        public string DocumentUniqueId { get; set; }
        public string Username { get; set; }
    }
}
