/*
 * Plain data record for one content search hit: content, training and subcategory ids, names,
 * description and tags.
 */
namespace Pelberia.Mobile.ViewModels
{
    public class ContentSearchResultModel
    {
        public int ContentId { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public int SubCategoryId { get; set; }
        public string Tags { get; set; }
        public int TrainingId { get; set; }
        public string TrainingName { get; set; }
    }
}
