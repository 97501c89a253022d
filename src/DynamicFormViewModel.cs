/*
 * Loads a server-defined questionnaire, builds an empty answer object for each question according
 * to its type, flags missing required answers and posts the answers back. GetDynamicForm must run
 * first: it sets the form id, fills Questions and, for employee-ranking questions, loads the
 * shared users list. Filling a ranking slot runs as OnEmployeeTopEdit, then
 * EmployeeInput_OnTextChanged filtering users, then SelectSuggestUser or ClearEmployeeTop, both of
 * which end in ResetUserSearch. HasMandatoryNoFill sets error flags on each question for the view,
 * while Answer blanks follow-up texts that no longer apply and serializes every answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DynamicFormViewModel : BaseViewModel
    {
        /// <summary>
        /// Id of the loaded form, set by GetDynamicForm and sent with the answers; HasForm treats
        /// any value above zero as a loaded form.
        /// </summary>
        protected int dynamicFormId;
        /// <summary>
        /// Employee list shared by every ranking question; GetDynamicForm fills it and the search
        /// handler filters it.
        /// </summary>
        protected List<MobileEmployeeModel> users;

        /// <summary>
        /// 1-based slot being edited in the current ranking question, or null when no search is
        /// open; EmployeeTops is indexed with this value minus one.
        /// </summary>
        private int? currentEmployeeTopPosition = null;
        /// <summary>
        /// Question whose ranking slot is being edited; OnEmployeeTopEdit sets it together with the
        /// position, and ResetUserSearch clears it.
        /// </summary>
        private Guid? currentEmployeeTopQuestionId = null;
        private List<MobileEmployeeModel> searchingUsers = null;
        private bool searchingUsersIsVisible = false;

        public DynamicFormViewModel()
        {
            this.ClearEmployeeTopCommand = new Command(ClearEmployeeTop);
        }

        public ICommand ClearEmployeeTopCommand { get; set; }

        public int? CurrentEmployeeTopPosition
        {
            get => this.currentEmployeeTopPosition;

            set
            {
                this.currentEmployeeTopPosition = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool HasForm
        {
            get => this.dynamicFormId > 0;
        }

        /// <summary>
        /// Filled by GetDynamicForm, with each item carrying its own Answer object; every other
        /// method here reads this list, so they all need GetDynamicForm to have run.
        /// </summary>
        public List<DynamicFormQuestionModel> Questions { get; set; }

        public List<MobileEmployeeModel> SearchingUsers
        {
            get => this.searchingUsers;

            set
            {
                this.searchingUsers = value;
                this.NotifyPropertyChanged();
            }
        }

        public bool SearchingUsersIsVisible
        {
            get => this.searchingUsersIsVisible;

            set
            {
                this.searchingUsersIsVisible = value;
                this.NotifyPropertyChanged();
            }
        }

        public string UserSearchText
        {
            get => this.userSearchText;

            set
            {
                this.userSearchText = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Backing storage for UserSearchText, declared as an auto-property; the public property
        /// adds change notification on top of it.
        /// </summary>
        private string userSearchText { get; set; }

        /// <summary>
        /// Trims answers that do not apply, then posts all answers in question order as one JSON
        /// array and returns the Data of the response.
        /// </summary>
        public bool Answer()
        {
            this.Questions.ForEach(q =>
            {
                switch (q.TypeId)
                {
                    case DynamicFormQuestionTypeEnum.YesNo :
                        // Yes-text is kept only when the answer is an explicit Yes. For example,
                        // answering Yes, typing text and then switching to No sends an empty
                        // yes-text.
                        if(!q.Answer.AnswerYesOrNo.Answer.HasValue || !q.Answer.AnswerYesOrNo.Answer.Value)
                        {
                            q.Answer.AnswerYesOrNo.AnswerIfYes = string.Empty;
                        }

                        // Mirror of the yes case: the no-text survives only for an explicit No, so
                        // an unset answer clears both texts.
                        if(!q.Answer.AnswerYesOrNo.Answer.HasValue || q.Answer.AnswerYesOrNo.Answer.Value)
                        {
                            q.Answer.AnswerYesOrNo.AnswerIfNo = string.Empty;
                        }
                        
                        break;

                    case DynamicFormQuestionTypeEnum.List :
                        // Guid.Empty among the selected ids marks the free "other" choice; when it
                        // is not selected, the other text is blanked so that earlier typing is not
                        // sent.
                        if(q.QuestionList.ShowOtherChoice && !q.Answer.AnswerList.Ids.Exists(x => x == Guid.Empty))
                        {
                            q.Answer.AnswerList.OtherAnswer = string.Empty;
                        }
                        
                        break;
                }
            });

            // Only the Answer objects are serialized, not the question definitions.
            var answerDynamicFormResponse = App.DranoLixApiClient.AnswerSurvey(this.dynamicFormId, Newtonsoft.Json.JsonConvert.SerializeObject(this.Questions.Select(x => x.Answer)));

            return answerDynamicFormResponse.Data;
        }

        /// <summary>
        /// Empties the username and name of the slot being edited, then closes the search. Both
        /// current markers are read with Value, so OnEmployeeTopEdit must have run before this.
        /// </summary>
        public void ClearEmployeeTop(object parameter)
        {
            this.Questions.ForEach(x => 
            {
                if(x.Id == this.currentEmployeeTopQuestionId.Value)
                {
                    // Position is 1-based, so slot 1 is element 0 of EmployeeTops.
                    x.Answer.AnswerEmployeeTop.EmployeeTops[this.CurrentEmployeeTopPosition.Value - 1].Username = string.Empty;
                    x.Answer.AnswerEmployeeTop.EmployeeTops[this.CurrentEmployeeTopPosition.Value - 1].CompleteName = string.Empty;
                }
            });

            this.ResetUserSearch();
        }

        /// <summary>
        /// Rebuilds the suggestion list from users on each text change; empty text clears the list
        /// and stops there.
        /// </summary>
        public void EmployeeInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var value = e.NewTextValue;

            if (string.IsNullOrEmpty(value))
            {
                this.SearchingUsers = null;

                return;
            }

            // The question can be null here; the null-conditional below then yields an empty
            // exclusion list.
            var question = this.Questions.FirstOrDefault(x => x.Id == this.currentEmployeeTopQuestionId);

            // Usernames already chosen in other slots of the same question are excluded from
            // suggestions; the slot being edited is left out, so its own current pick can still
            // appear.
            var alreadySelected = question?.Answer.AnswerEmployeeTop.EmployeeTops.Where(x=> x.Position != this.CurrentEmployeeTopPosition).Select(x=> x.Username).ToList() ?? new List<string>();

            // Both sides are lower-cased and passed through StringHelper.RemoveDiacritics before a
            // substring match on the full name, so "ann" finds "Anna"; the username alternative is
            // an exact, case-sensitive comparison.
            this.SearchingUsers = this.users
                                    .Where(x => !alreadySelected.Exists(y => y == x.Username))
                                    .Where(x => StringHelper.RemoveDiacritics(x.CompleteName.ToLower()).Contains(StringHelper.RemoveDiacritics(value.ToLower())) || x.Username == value)
                                    .ToList();
        }

        /// <summary>
        /// Sets the per-question error flags that the view shows and returns true if any question
        /// fails. Every question is visited, so all errors appear at once instead of stopping at
        /// the first one.
        /// </summary>
        public bool HasMandatoryNoFill()
        {
            var hasError = false;
            this.Questions.ForEach(x =>
            {
                switch(x.TypeId)
                {
                    case DynamicFormQuestionTypeEnum.List :
                        // A mandatory list question needs at least one selected id.
                        x.ShowError = x.AnswerIsMandatory && x.Answer.AnswerList.Ids.Count == 0;
                        // Independent of mandatoriness: once "other" (Guid.Empty) is selected, its
                        // text is required.
                        x.QuestionList.ShowOtherError = x.Answer.AnswerList.Ids.Exists(id => id == Guid.Empty) && string.IsNullOrEmpty(x.Answer.AnswerList.OtherAnswer);

                        if(x.ShowError || x.QuestionList.ShowOtherError)
                        {
                            hasError = true;
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.Text :
                        x.ShowError = x.AnswerIsMandatory && string.IsNullOrEmpty(x.Answer.AnswerText);

                        if(x.ShowError)
                        {
                            hasError = true;
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.Scale:
                        x.ShowError = x.AnswerIsMandatory && !x.Answer.AnswerScale.HasValue;

                        if(x.ShowError)
                        {
                            hasError = true;
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.YesNo : 
                        x.ShowError = x.AnswerIsMandatory && !x.Answer.AnswerYesOrNo.Answer.HasValue;
                        // A follow-up text is required only when its branch was chosen and the
                        // question marks that text mandatory; in every other case the flag is
                        // false.
                        x.QuestionYesOrNo.ShowYesTextError = x.Answer.AnswerYesOrNo.Answer.HasValue && x.Answer.AnswerYesOrNo.Answer.Value && x.QuestionYesOrNo.YesTextMandatory ? string.IsNullOrEmpty(x.Answer.AnswerYesOrNo.AnswerIfYes) : false;
                        x.QuestionYesOrNo.ShowNoTextError = x.Answer.AnswerYesOrNo.Answer.HasValue && !x.Answer.AnswerYesOrNo.Answer.Value && x.QuestionYesOrNo.NoTextMandatory ? string.IsNullOrEmpty(x.Answer.AnswerYesOrNo.AnswerIfNo) : false;

                        if(x.ShowError || x.QuestionYesOrNo.ShowNoTextError || x.QuestionYesOrNo.ShowYesTextError)
                        {
                            hasError = true;
                        }
                        break;

                    case DynamicFormQuestionTypeEnum.EmployeeTop :
                        // A mandatory ranking with no filled slot fails; otherwise, when all
                        // answers are mandatory, any empty slot fails, even if the question itself
                        // is optional. For example, with Quantity 3 and one slot filled, the check
                        // passes unless AreAllAnswersMandatory is set.
                        x.ShowError = x.AnswerIsMandatory && !x.Answer.AnswerEmployeeTop.EmployeeTops.Exists(y => !string.IsNullOrEmpty(y.Username)) 
                                        ? true 
                                        : x.QuestionEmployeeTop.AreAllAnswersMandatory ? x.Answer.AnswerEmployeeTop.EmployeeTops.Exists(y => string.IsNullOrEmpty(y.Username)) : false;

                        if(x.ShowError)
                        {
                            hasError = true;
                        }
                        break;
                }
            });

            return hasError;
        }

        /// <summary>
        /// Opens the search for one ranking slot: it records the slot's question and 1-based
        /// position and seeds the search text with the name already there.
        /// </summary>
        public void OnEmployeeTopEdit(DynamicFormEmployeeTopModel employeeTop)
        {
            this.currentEmployeeTopQuestionId = employeeTop.ParentId;
            this.CurrentEmployeeTopPosition = employeeTop.Position;
            this.UserSearchText = employeeTop.CompleteName;
            this.SearchingUsersIsVisible = true;
        }

        /// <summary>
        /// Closes the search and clears the slot markers; ClearEmployeeTop and SelectSuggestUser
        /// call this last, after they have used the markers.
        /// </summary>
        public void ResetUserSearch()
        {
            this.UserSearchText = string.Empty;
            this.currentEmployeeTopQuestionId = null;
            this.CurrentEmployeeTopPosition = null;
            this.SearchingUsersIsVisible = false;
        }

        /// <summary>
        /// Writes the chosen employee into the slot recorded by OnEmployeeTopEdit, then closes the
        /// search.
        /// </summary>
        public void SelectSuggestUser(MobileEmployeeModel user)
        {
            this.Questions.ForEach(x => 
            {
                if(x.Id == this.currentEmployeeTopQuestionId)
                {
                    x.Answer.AnswerEmployeeTop.EmployeeTops[this.CurrentEmployeeTopPosition.Value - 1].Username = user.Username;
                    x.Answer.AnswerEmployeeTop.EmployeeTops[this.CurrentEmployeeTopPosition.Value - 1].CompleteName = user.CompleteName;
                }
            });

            this.ResetUserSearch();
        }

        /// <summary>
        /// Splits the page width minus 10 evenly across the inclusive value range. For example, 0
        /// to 10 is 11 values, so on a 340-wide page each value gets (340 - 10) / 11 = 30.
        /// Application.Current.MainPage must be set.
        /// </summary>
        protected double CalculateWidthDevice(int minimumValue, int maximumValue)
        {
            var numberValues = maximumValue - minimumValue + 1;
            return (Application.Current.MainPage.Width - 10) / numberValues;
        }

        /// <summary>
        /// Fetches the form and deserializes its question list, then for each question parses the
        /// type-specific ElementRaw settings and builds an empty answer of matching shape.
        /// Questions is assigned only after every question has been prepared.
        /// </summary>
        protected void GetDynamicForm(int id)
        {
            this.dynamicFormId = id;
            var GetDynamicFormResponse = App.DranoLixApiClient.GetDynamicForm(id);

            var questions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DynamicFormQuestionModel>>(GetDynamicFormResponse.Data.QuestionsRaw);
            questions.ForEach(x =>
            {
                // Every question gets an answer tied to its id, whatever its type; types not
                // handled below keep only that id.
                x.Answer = new DynamicFormAnswerModel();
                x.Answer.QuestionId = x.Id;

                switch (x.TypeId)
                {
                    case DynamicFormQuestionTypeEnum.List:
                        x.QuestionList = Newtonsoft.Json.JsonConvert.DeserializeObject<DynamicFormQuestionListModel>(x.ElementRaw);
                        // List items are linked back to their question through ParentId.
                        x.QuestionList.Items.ForEach(i => i.ParentId = x.Id);
                        x.Answer.AnswerList = new DynamicFormAnswerListModel();
                        x.Answer.AnswerList.Ids = new List<Guid>();
                        break;

                    case DynamicFormQuestionTypeEnum.Text:
                        x.Answer.AnswerText = string.Empty;
                        break;

                    case DynamicFormQuestionTypeEnum.YesNo:
                        x.Answer.AnswerYesOrNo = new DynamicFormAnswerYesOrNoModel();
                        x.QuestionYesOrNo = Newtonsoft.Json.JsonConvert.DeserializeObject<DynamicFormQuestionYesOrNoModel>(x.ElementRaw);
                        break;

                    case DynamicFormQuestionTypeEnum.Scale:
                        x.QuestionScale = Newtonsoft.Json.JsonConvert.DeserializeObject<DynamicFormQuestionScaleModel>(x.ElementRaw);
                        x.QuestionScale.Items = new System.Collections.ObjectModel.ObservableCollection<DynamicFormQuestionScaleItemModel>();

                        // Width is computed once per question and shared by all of its items.
                        var widthDevice = this.CalculateWidthDevice(x.QuestionScale.MinimumValue, x.QuestionScale.MaximumValue);
                        var index = 0;

                        // Adds one item per integer from minimum to maximum inclusive, with Index
                        // counting from 0; for example, 1 to 5 gives values 1 to 5 at indexes 0 to
                        // 4.
                        for(var i = x.QuestionScale.MinimumValue; i <= x.QuestionScale.MaximumValue; i++)
                        {
                            x.QuestionScale.Items.Add(new DynamicFormQuestionScaleItemModel()
                            {
                                ParentId = x.Id,
                                Value = i,
                                Index = index,
                                WidthDevice = widthDevice
                            });

                            index++;
                        }

                        break;

                    case DynamicFormQuestionTypeEnum.EmployeeTop :
                        // Employees are fetched on the first ranking question and reused by later
                        // ones; a null or empty list is fetched again.
                        if(this.users == null || this.users.Count == 0)
                        {
                            this.users = App.DranoLixApiClient.GetAllEmployeesForDynamicForm().Data.ToList();
                        }

                        x.QuestionEmployeeTop = Newtonsoft.Json.JsonConvert.DeserializeObject<DynamicFormQuestionEmployeeTopModel>(x.ElementRaw);
                        x.Answer.AnswerEmployeeTop = new DynamicFormAnswerEmployeeTopModel();
                        x.Answer.AnswerEmployeeTop.EmployeeTops = new List<DynamicFormEmployeeTopModel>();
                        
                        // Slots are numbered 1 to Quantity, which matches the Position minus one
                        // indexing used when editing; a Quantity of 0 adds no slots.
                        for(var i = 1; i <= x.QuestionEmployeeTop.Quantity; i++)
                        {
                            x.Answer.AnswerEmployeeTop.EmployeeTops.Add(new DynamicFormEmployeeTopModel()
                            {
                                Position = i,
                                Username = string.Empty,
                                ParentId = x.Id,
                                CompleteName = string.Empty
                            });
                        }

                        break;

                    default:
                        break;
                }
            });

            this.Questions = questions;
        }
    }
}
