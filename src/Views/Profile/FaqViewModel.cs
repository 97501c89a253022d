/*
 * Loads the FAQ categories from the API client once, synchronously, when constructed.
 */
namespace Pelberia.Mobile.Views.Profile
{
    public class FaqViewModel
    {
        public FaqCategoryModel[] FaqCategories { get; set; }

        public FaqViewModel()
        {
            FaqCategories = App.DranoLixApiClient.GetFaq().Data;
        }
    }
}
