/*
 * A SharePoint document with its file name, unique id and tags. It nests locations, each location
 * holds categories, and each category holds subcategories.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class SharePointDocumentModel
    {
        public string FileName { get; set; }
        public List<SharePointLocationModel> Locations { get; set; }
        public List<string> Tags { get; set; }
        public string UniqueId { get; set; }
    }
}
