/*
 * A SharePoint category with its id, name and list of subcategories.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class SharePointCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<SharePointSubCategoryModel> SubCategories { get; set; }
    }
}
