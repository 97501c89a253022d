/*
 * A SharePoint location with its id, name and the categories under it.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class SharePointLocationModel
    {
        public List<SharePointCategoryModel> Categories { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
