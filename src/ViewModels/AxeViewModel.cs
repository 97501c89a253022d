/*
 * Holds the state of a category screen built on five fixed axes. It drills down from a category to
 * its subcategories, then to trainings, then to contents, and attaches a completion percent to
 * each item. ItemsSourcesRefresh loads the axis progression into Axe1 to Axe5 and then reloads
 * only the lists whose IsVisible flag is set. Each drill-down refresh reads a selection set
 * earlier: SubCategorySourcesRefresh reads CurrentCategory, TrainingSourcesRefresh reads
 * CurrentSubCategoryId and ContentSourcesRefresh reads CurrentTraining, so these must be set
 * before the matching list is loaded. Every percent is SuccessCount divided by ExamCount times
 * 100, truncated to an int, or -1 when the API returns no row for the item.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Models.Training;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DataSource.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Pelberia.Mobile.ViewModels
{
    public class AxeViewModel : BaseViewModel
    {
        /// <summary>
        /// Percent per axis, written by ItemsSourcesRefresh; -1 means the progression data had no
        /// row for that axis's category.
        /// </summary>
        private int axe1;
        private int axe2;
        private int axe3;
        private int axe4;
        private int axe5;
        private ContentWithPercentModel[] contents;
        private CategoryEnum currentCategory;
        private int currentPercent;
        private int currentSubCategoryId;
        private TrainingModel currentTraining;
        private bool isTrainingEmpty;
        private bool isVisibleContentList;
        private bool isVisibleRoundAxe;
        private bool isVisibleSubCategoryList;
        private bool isVisibleTrainingList;
        private List<ContentSearchResultModel> resultList;
        private bool searchPanelVisible;
        private bool showMandatoryInfo;
        private TrainingSubCategoryModel[] subCategories;
        private List<TrainingItemModel> trainings;
        public int Axe1
        {
            get => axe1;
            set
            {
                axe1 = value;
                NotifyPropertyChanged(nameof(Axe1));
            }
        }
        /// <summary>
        /// Axe1Enum to Axe5Enum pair each axis slot with a category. The CurrentCategory setter and
        /// ItemsSourcesRefresh use the same pairing, so a change here must be matched in both.
        /// </summary>
        public CategoryEnum Axe1Enum => CategoryEnum.HealthSecurity;
        public int Axe2
        {
            get => axe2;
            set
            {
                axe2 = value;
                NotifyPropertyChanged(nameof(Axe2));
            }
        }
        public CategoryEnum Axe2Enum => CategoryEnum.Quality;
        public int Axe3
        {
            get => axe3;
            set
            {
                axe3 = value;
                NotifyPropertyChanged(nameof(Axe3));
            }
        }
        public CategoryEnum Axe3Enum => CategoryEnum.Partenership;
        public int Axe4
        {
            get => axe4;
            set
            {
                axe4 = value;
                NotifyPropertyChanged(nameof(Axe4));
            }
        }
        public CategoryEnum Axe4Enum => CategoryEnum.TeamSpirit;
        public int Axe5
        {
            get => axe5;
            set
            {
                axe5 = value;
                NotifyPropertyChanged(nameof(Axe5));
            }
        }
        public CategoryEnum Axe5Enum => CategoryEnum.Efficient;

        public ContentWithPercentModel[] Contents
        {
            get => contents;
            set
            {
                contents = value;
                NotifyPropertyChanged(nameof(Contents));
            }
        }
        /// <summary>
        /// Setting a category also copies that axis's percent into CurrentPercent. The copy is
        /// taken only at set time, so a later ItemsSourcesRefresh does not change CurrentPercent
        /// until the category is set again. A value outside the five cases leaves CurrentPercent as
        /// it was.
        /// </summary>
        public CategoryEnum CurrentCategory
        {
            get => currentCategory;
            set
            {
                currentCategory = value;
                switch (value)
                {
                    case CategoryEnum.HealthSecurity:
                        CurrentPercent = Axe1;
                        break;
                    case CategoryEnum.Quality:
                        CurrentPercent = Axe2;
                        break;
                    case CategoryEnum.Partenership:
                        CurrentPercent = Axe3;
                        break;
                    case CategoryEnum.TeamSpirit:
                        CurrentPercent = Axe4;
                        break;
                    case CategoryEnum.Efficient:
                        CurrentPercent = Axe5;
                        break;
                }
                NotifyPropertyChanged(nameof(CurrentCategory));
            }
        }
        public int CurrentPercent
        {
            get => currentPercent;
            set
            {
                currentPercent = value;
                NotifyPropertyChanged(nameof(CurrentPercent));
            }
        }

        public int CurrentSubCategoryId
        {
            get => currentSubCategoryId;
            set
            {
                currentSubCategoryId = value;
                NotifyPropertyChanged(nameof(CurrentSubCategoryId));
            }
        }

        public TrainingModel CurrentTraining
        {
            get => currentTraining;
            set
            {
                currentTraining = value;
                NotifyPropertyChanged(nameof(CurrentTraining));
            }
        }
        public bool IsTrainingEmpty
        {
            get => isTrainingEmpty;
            set
            {
                isTrainingEmpty = value;
                NotifyPropertyChanged(nameof(IsTrainingEmpty));
            }
        }

        public bool IsVisibleContentList
        {
            get => isVisibleContentList;
            set
            {
                isVisibleContentList = value;
                NotifyPropertyChanged(nameof(IsVisibleContentList));
            }
        }

        public bool IsVisibleRoundAxe
        {
            get => isVisibleRoundAxe;
            set
            {
                isVisibleRoundAxe = value;
                NotifyPropertyChanged(nameof(IsVisibleRoundAxe));
            }
        }

        public bool IsVisibleSubCategoryList
        {
            get => isVisibleSubCategoryList;
            set
            {
                isVisibleSubCategoryList = value;
                NotifyPropertyChanged(nameof(IsVisibleSubCategoryList));
            }
        }

        public bool IsVisibleTrainingList
        {
            get => isVisibleTrainingList;
            set
            {
                isVisibleTrainingList = value;
                NotifyPropertyChanged(nameof(IsVisibleTrainingList));
            }
        }
        public Command PointsCommand { get; set; }

        public Command RankingCommand { get; set; }

        public List<ContentSearchResultModel> ResultList
        {
            get => resultList;
            set
            {
                resultList = value;
                NotifyPropertyChanged(nameof(ResultList));
            }
        }

        public bool SearchPanelVisible
        {
            get => searchPanelVisible;
            set
            {
                searchPanelVisible = value;
                NotifyPropertyChanged(nameof(SearchPanelVisible));
            }
        }

        public bool ShowMandatoryInfo
        {
            get => showMandatoryInfo;
            set
            {
                showMandatoryInfo = value;
                NotifyPropertyChanged(nameof(ShowMandatoryInfo));
            }
        }

        public TrainingSubCategoryModel[] SubCategories
        {
            get => subCategories;
            set
            {
                subCategories = value;
                NotifyPropertyChanged(nameof(SubCategories));
            }
        }

        public List<TrainingItemModel> Trainings
        {
            get => trainings;
            set
            {
                trainings = value;
                NotifyPropertyChanged(nameof(Trainings));
            }
        }

        /// <summary>
        /// Builds Contents for CurrentTraining from two API calls, the content list and the
        /// per-content progression, matched on Id. PossibilityPoints adds the exam score, half of
        /// it and a quarter of it: a score of 8 gives 8 + 4 + 2 = 14. When GetExam yields null, the
        /// score counts as 0.
        /// </summary>
        public void ContentSourcesRefresh()
        {
            var models = new List<ContentWithPercentModel>();
            var dataProgress = App.DranoLixApiClient.GetContentsProgression(CurrentTraining.Id).Data.ToList();
            var contentsApi = App.DranoLixApiClient.GetContentListByTrainingId(CurrentTraining.Id).Data;

            contentsApi.ForEach(content =>
            {
                var dataRow = dataProgress.Find(x => x.Id == content.Id);
                // Example: 3 successes out of 4 exams gives 75, and 2 out of 3 gives 66.67, which
                // is truncated to 66. Find takes the first progression row with the content's Id.
                var percent = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);
                var score = ContentModel.GetExam(content.ExamRaw)?.Score ?? 0;

                models.Add(new ContentWithPercentModel
                {
                    Content = content,
                    Percent = percent,
                    PossibilityPoints = score + score / 2 + score / 4
                });
            });
            Contents = models.ToArray();
        }

        /// <summary>
        /// Asks the API for mandatory contents and stores whether any exist in ShowMandatoryInfo,
        /// so one call both updates the bound flag and returns it.
        /// </summary>
        public bool HasMandatoryContents()
        {
            var contents = App.DranoLixApiClient.GetMandatoryContents().Data;
            ShowMandatoryInfo = contents.Any();
            return ShowMandatoryInfo;
        }

        /// <summary>
        /// Reloads all five axis percents, then refreshes only the lists currently flagged visible,
        /// in the order contents, trainings, subcategories; hidden lists keep their last data.
        /// </summary>
        public void ItemsSourcesRefresh()
        {
            var dataProgress = App.DranoLixApiClient.GetAxisProgression().Data.ToList();


            // The enum value cast to int is compared with CategoryId, and FirstOrDefault keeps the
            // first row if the API returns several for one category.
            var dataRow = dataProgress.FirstOrDefault(x => x.CategoryId == (int)CategoryEnum.HealthSecurity);
            Axe1 = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

            dataRow = dataProgress.FirstOrDefault(x => x.CategoryId == (int)CategoryEnum.Quality);
            Axe2 = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

            dataRow = dataProgress.FirstOrDefault(x => x.CategoryId == (int)CategoryEnum.Partenership);
            Axe3 = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

            dataRow = dataProgress.FirstOrDefault(x => x.CategoryId == (int)CategoryEnum.TeamSpirit);
            Axe4 = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

            dataRow = dataProgress.FirstOrDefault(x => x.CategoryId == (int)CategoryEnum.Efficient);
            Axe5 = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

            if (IsVisibleContentList)
            {
                ContentSourcesRefresh();
            }
            if (IsVisibleTrainingList)
            {
                TrainingSourcesRefresh();
            }
            if (IsVisibleSubCategoryList)
            {
                SubCategorySourcesRefresh();
            }
        }

        /// <summary>
        /// Searches contents by the query and stores the hits in ResultList. An empty result stores
        /// null in ResultList, while the returned list is empty rather than null, so the bound
        /// property and the return value differ in that case.
        /// </summary>
        public async System.Threading.Tasks.Task<List<ContentSearchResultModel>> LoadResultsAsync(string searchQuery)
        {
            var result = await App.DranoLixApiClient.SearchContents(searchQuery);
            ResultList = result.Data.Length == 0 ? null : result.Data.ToList();
            return result.Data.ToList();
        }

        /// <summary>
        /// Loads the subcategories of CurrentCategory and their progression, both keyed by the
        /// category's int value. Each subcategory is paired with the percent of the progression row
        /// that shares its Id, or -1 when there is none.
        /// </summary>
        public void SubCategorySourcesRefresh()
        {
            var subCategories = new List<TrainingSubCategoryModel>();
            var dataProgress = App.DranoLixApiClient.GetSubAxisProgression((int)CurrentCategory).Data.ToList();
            var data = App.DranoLixApiClient.GetSubCategory((int)CurrentCategory).Data;


            data.ForEach(subCategory =>
            {
                var dataRow = dataProgress.Find(x => x.Id == subCategory.Id);
                var percent = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

                subCategories.Add(new TrainingSubCategoryModel
                {
                    Category = subCategory,
                    Percent = percent
                });
            });
            SubCategories = subCategories.ToArray();
        }

        /// <summary>
        /// Loads the trainings of CurrentSubCategoryId. When the API returns no data array,
        /// Trainings and IsTrainingEmpty keep their previous values instead of being cleared.
        /// </summary>
        public void TrainingSourcesRefresh()
        {
            var trainingsApi = App.DranoLixApiClient.GetTrainingsByCategoryId(CurrentSubCategoryId);
            if (trainingsApi.Data == null)
            {
                return;
            }
            SetListTrainingItem(trainingsApi.Data);
        }

        /// <summary>
        /// Pairs each training with its percent from the subcategory progression, matched on
        /// training Id, with -1 when missing. IsTrainingEmpty is set after Trainings, so it
        /// reflects the list just built and is true for an empty array.
        /// </summary>
        private void SetListTrainingItem(TrainingModel[] models)
        {
            var list = new List<TrainingItemModel>();
            var dataProgress = App.DranoLixApiClient.GetSubAxeProgression(CurrentSubCategoryId).Data.ToList();

            models.ForEach(training =>
            {
                var dataRow = dataProgress.Find(x => x.Id == training.Id);
                var percent = dataRow == null ? -1 : (int)((double)dataRow.SuccessCount / dataRow.ExamCount * 100);

                list.Add(new TrainingItemModel
                {
                    Training = training,
                    Percent = percent
                });
            });
            Trainings = list;
            IsTrainingEmpty = Trainings.Count == 0;
        }
    }
}
