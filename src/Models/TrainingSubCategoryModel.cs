/*
 * A training category paired with its completion percent.
 */
namespace Pelberia.Mobile.Models
{
    public class TrainingSubCategoryModel
    {
        public CategoryModel Category { get; set; }
        public int Percent { get; set; }
    }
}
