/*
 * Loads one survey by id during construction and, when it exists, builds its dynamic form through
 * the inherited GetDynamicForm using the survey's DynamicFormId. A missing survey leaves the form
 * untouched and sets NotFound instead.
 */
using Syncfusion.DataSource.Extensions;
using Pelberia.Mobile.Models.NewsFeed;

namespace Pelberia.Mobile.ViewModels.NewsFeed
{
    public class SurveyDetailViewModel : DynamicFormViewModel
    {
        private SurveyModel model;

        public SurveyDetailViewModel(int surveyId)
        {
            SurveyId = surveyId;

            Model = App.DranoLixApiClient.GetSurveyById(surveyId).Data;
            NotFound = Model == null;
            if(Model != null)
                GetDynamicForm(Model.DynamicFormId);
        }

        public SurveyModel Model
        {
            get => model;
            set
            {
                model = value;
                NotifyPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Set only by the constructor, so it raises no change notification.
        /// </summary>
        public bool NotFound { get; set; }

        public int SurveyId { get; set; }
    }
}
