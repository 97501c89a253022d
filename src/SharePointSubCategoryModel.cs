/*
 * Innermost level of the SharePoint tree: a subcategory id and name.
 */
namespace Pelberia.Mobile
{
    public class SharePointSubCategoryModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
