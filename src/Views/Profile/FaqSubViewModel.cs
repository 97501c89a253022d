/*
 * Holds a single caller-supplied FAQ category for binding; it fetches nothing itself.
 */
namespace Pelberia.Mobile.Views.Profile
{
    public class FaqSubViewModel : ViewModels.BaseViewModel
    {
        public FaqSubViewModel(FaqCategoryModel faqCategory)
        {
            this.FaqCategory = faqCategory;
        }

        public FaqCategoryModel FaqCategory { get; set; }
    }
}
