/*
 * Builds the sub-category list for one training category and pairs each sub-category with a
 * completion percentage from a separate progression query. The constructor only stores the
 * category, and nothing is fetched until ItemsSourcesRefresh runs. Each run replaces SubCategories
 * as a whole and raises one change notification.
 */
using Pelberia.Mobile.Models;
using Syncfusion.DataSource.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile.ViewModels.Formations
{
    public class TrainingSubCategoriesViewModel : BaseViewModel
    {
        public TrainingSubCategoriesViewModel(CategoryEnum categoryEnum)
        {
            CategoryEnum = categoryEnum;
        }

        public CategoryEnum CategoryEnum { get; set; }
        public void ItemsSourcesRefresh()
        {
            var models = new List<TrainingSubCategoryModel>();
            // Progress entries are matched to sub-categories by Id, and both calls pass the
            // category enum's integer value.
            var dataProgress = App.DranoLixApiClient.GetSubAxisProgression((int)CategoryEnum).Data.ToList();
            App.DranoLixApiClient.GetSubCategory((int)CategoryEnum).Data.ToList()
                .ForEach(subCategory =>
                {
                var progress = dataProgress.Find(x => x.Id == subCategory.Id);
                // Percent is SuccessCount over ExamCount, scaled to 100 and truncated by the int
                // cast: 2 of 3 gives 66 and 3 of 4 gives 75. A sub-category with no matching
                // progress entry gets -1 instead.
                models.Add(new TrainingSubCategoryModel
                {
                    Category = subCategory,
                    Percent = progress == null ? -1 : (int)(((double)progress.SuccessCount / (double)progress.ExamCount) * 100),
                });
            });

            SubCategories = models.ToArray();

        }
        private TrainingSubCategoryModel[] subCategories;

        public TrainingSubCategoryModel[] SubCategories
        {
            get => subCategories;
            set
            {
                subCategories = value;
                NotifyPropertyChanged(nameof(SubCategories));
            }
        }
    }
}
