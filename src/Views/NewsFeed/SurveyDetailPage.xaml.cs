/*
 * Code-behind for a survey page that registers its item templates, binds a view model loaded by
 * survey id, and decides at construction whether to show the questions or a closing message. The
 * tap and checkbox handlers turn UI events into edits of one question in viewModel.Questions. They
 * find that question by its own id or by an item's ParentId, and keep its answer list in step with
 * visual flags such as checked, selected and text enabled. Saving validates mandatory answers,
 * submits through the view model, then swaps the question list for a thank-you label and may
 * request bonus points.
 */
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.NewsFeed;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.NewsFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyDetailPage : ContentPage
    {
        private readonly SurveyDetailViewModel viewModel;

        public SurveyDetailPage(int surveyId)
        {
            InitializeComponent();
            // The item templates are stored in the page resources under fixed keys; the checkbox
            // template receives this page as its root and as its single parent value.
            Resources["EmployeeTopItemTemplate"] = CreateEmployeeTopItemTemplate();
            Resources["CheckBoxItemTemplate"] = new DataTemplate(new SurveyTemplates.AnswerCheckBoxTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            Resources["UserTemplate"] = CreateUserTemplate();
            Resources["SaveButtonTemplate"] = new DataTemplate(CreateSaveButton);

            viewModel = new SurveyDetailViewModel(surveyId);
            BindingContext = viewModel;

            // With no model, every label and the question list keep the visibility they were given
            // at initialisation.
            if (viewModel.Model != null)
            {
                // The deadline is tested first, so a survey that is both past its deadline and
                // already answered shows only the expired message.
                if (viewModel.Model.ResponseDeadline <= DateTime.Now)
                {
                    sfListViewQuestions.IsVisible = false;
                    lblDeadlineExpired.IsVisible = true;
                    lblDeadline.IsVisible = false;
                }
                else if (viewModel.Model.HasAlreadyResponded)
                {
                    sfListViewQuestions.IsVisible = false;
                    lblThankYou.IsVisible = true;
                    lblAlreadyAnswered.IsVisible = true;
                }
            }
        }

        private async void BtnSave_OnClicked(object sender, EventArgs e)
        {
            // Validation runs before submission, so Answer is never called while a mandatory
            // question is empty.
            if (viewModel.HasMandatoryNoFill())
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.DynamicFormMissingMandatory, Properties.Resources.Ok);
                return;
            }

            // Answer reports success as a bool; on false the questions stay visible and a generic
            // error is shown.
            if (viewModel.Answer())
            {
                sfListViewQuestions.IsVisible = false;
                lblThankYou.IsVisible = true;

                // Points is nullable, and a null compared with 0 is false, so both null and 0 skip
                // the bonus; for example, 5 points requests 5 and formats 5 into the label.
                if (viewModel.Model.Points > 0)
                {
                    App.DranoLixApiClient.CreateBonusPointsFromSurvey(viewModel.SurveyId, viewModel.Model.Points.Value);
                    lblBonusPoints.Text = string.Format(Properties.Resources.SurveyBonusPoints, viewModel.Model.Points.Value);
                    lblBonusPoints.IsVisible = true;
                }
            }
            else
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.AnErrorHasOccurred, Properties.Resources.Ok);
            }
        }

        /// <summary>
        /// Handles the "other" checkbox of a multi-choice question, where a Guid.Empty entry in the
        /// answer ids stands for the free-text option; an indeterminate state (IsChecked null) is
        /// ignored.
        /// </summary>
        private void CheckBoxListOtherToggleButton_OnStateChanged(
            object sender,
            StateChangedEventArgs e)
        {
            if (!(sender is SfCheckBox checkBox)
                || !(checkBox.BindingContext is DynamicFormQuestionModel question)
                || !e.IsChecked.HasValue)
            {
                return;
            }

            var index = viewModel.Questions.FindIndex(x => x.Id == question.Id);

            // The Exists check keeps at most one Guid.Empty entry, and only checking enables the
            // text input, while unchecking removes the entry and disables it.
            if (e.IsChecked.Value
                && !viewModel.Questions[index].Answer.AnswerList.Ids.Exists(x => x == Guid.Empty))
            {
                viewModel.Questions[index].Answer.AnswerList.Ids.Add(Guid.Empty);
                viewModel.Questions[index].QuestionList.IsTextEnabled = true;
            }

            if (!e.IsChecked.Value
                && viewModel.Questions[index].Answer.AnswerList.Ids.Exists(x => x == Guid.Empty))
            {
                viewModel.Questions[index].Answer.AnswerList.Ids.Remove(Guid.Empty);
                viewModel.Questions[index].QuestionList.IsTextEnabled = false;
            }
        }

        /// <summary>
        /// Handles a regular option checkbox: the item's ParentId locates the question, then its id
        /// is added once when checked or removed when unchecked, leaving the free-text state
        /// untouched.
        /// </summary>
        private void CheckBoxListToggleButton_OnStateChanged(
            object sender, 
            StateChangedEventArgs e)
        {
            if (!(sender is SfCheckBox checkBox)
                || !e.IsChecked.HasValue)
            {
                return;
            }

            var item = (DynamicFormQuestionItemListModel)checkBox.BindingContext;

            var index = viewModel.Questions.FindIndex(x => x.Id == item.ParentId);

            if (e.IsChecked.Value
                && !viewModel.Questions[index].Answer.AnswerList.Ids.Exists(x => x == item.Id))
            {
                viewModel.Questions[index].Answer.AnswerList.Ids.Add(item.Id);
                return;
            }

            if (!e.IsChecked.Value
                && viewModel.Questions[index].Answer.AnswerList.Ids.Exists(x => x == item.Id))
            {
                viewModel.Questions[index].Answer.AnswerList.Ids.Remove(item.Id);
            }
        }

        private void EmployeeInput_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.EmployeeInput_OnTextChanged(sender, e);
        }

        /// <summary>
        /// Only taps whose command parameter is an employee-top model start an edit; other taps do
        /// nothing.
        /// </summary>
        private void EmployeeTopTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (e is TappedEventArgs args)
            {
                if (args.Parameter is DynamicFormEmployeeTopModel item)
                {
                    viewModel.OnEmployeeTopEdit(item);
                }
            }
        }

        /// <summary>
        /// Shared by the cancel and suggestion handlers: it is set around each view model call so
        /// that a second call arriving while one is still running returns without acting.
        /// </summary>
        private bool isTapped;
        private void LblCancelEmployeeTopChange_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            viewModel.ResetUserSearch();

            isTapped = false;
        }

        private void ListSuggest_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // ItemData is cast directly, so the suggestion list must hold MobileEmployeeModel
            // items or the cast throws.
            var model = (MobileEmployeeModel)e.ItemData;
            viewModel.SelectSuggestUser(model);

            isTapped = false;
        }

        /// <summary>
        /// Radio-style single choice: the tapped row is bound either to an option item or to the
        /// question itself, which stands for the "other" choice.
        /// </summary>
        private void RadioButtonList_OnTapped(object sender, EventArgs e)
        {
            if (!(sender is Grid gridContainer))
            {
                return;
            }

            if (gridContainer.BindingContext is DynamicFormQuestionItemListModel item)
            {
                var index = viewModel.Questions.FindIndex(x => x.Id == item.ParentId);

                // Tapping the option that is already selected changes nothing.
                if (viewModel.Questions[index].Answer.AnswerList.Ids.Exists(x => x == item.Id))
                {
                    return;
                }

                // All items and the "other" flag are cleared before the new choice is set, so ids
                // [a] become [b] when b is tapped, and the free-text input is disabled.
                viewModel.Questions[index].QuestionList.Items.ForEach(x => x.IsChecked = false);
                viewModel.Questions[index].QuestionList.IsChecked = false;

                viewModel.Questions[index].Answer.AnswerList.Ids.Clear();
                viewModel.Questions[index].Answer.AnswerList.Ids.Add(item.Id);

                var indexQuestionListItem = viewModel.Questions[index].QuestionList.Items.FindIndex(x => x.Id == item.Id);

                viewModel.Questions[index].QuestionList.Items[indexQuestionListItem].IsChecked = true;
                viewModel.Questions[index].QuestionList.IsTextEnabled = false;
            }

            // Choosing "other" replaces the ids with a single Guid.Empty entry, unchecks every
            // item and enables the free-text input.
            if (gridContainer.BindingContext is DynamicFormQuestionModel question)
            {
                var index = viewModel.Questions.FindIndex(x => x.Id == question.Id);

                if (viewModel.Questions[index].Answer.AnswerList.Ids.Exists(x => x == question.Id))
                {
                    return;
                }

                viewModel.Questions[index].QuestionList.Items.ForEach(x => x.IsChecked = false);

                viewModel.Questions[index].Answer.AnswerList.Ids.Clear();
                viewModel.Questions[index].Answer.AnswerList.Ids.Add(Guid.Empty);

                viewModel.Questions[index].QuestionList.IsChecked = true;
                viewModel.Questions[index].QuestionList.IsTextEnabled = true;
            }
        }

        /// <summary>
        /// Yes/no question: the tap parameter is parsed as an int, where 1 means yes and any other
        /// number means no.
        /// </summary>
        private void RadioButtonYesNo_OnTapped(object sender, EventArgs e)
        {
            if (!(sender is Grid gridContainer)
                || !(gridContainer.BindingContext is DynamicFormQuestionModel question))
            {
                return;
            }

            if (!(e is TappedEventArgs args))
            {
                return;
            }

            var answer = int.Parse(args.Parameter.ToString()) == 1;

            var index = viewModel.Questions.FindIndex(x => x.Id == question.Id);

            if (index >= 0)
            {
                // && binds tighter than ||, so the handler returns when the tapped side is already
                // selected.
                if (answer
                    && viewModel.Questions[index].QuestionYesOrNo.IsYesChecked
                    || !answer
                    && viewModel.Questions[index].QuestionYesOrNo.IsNoChecked)
                {
                    return;
                }

                // Selecting one side clears the other side's text and disables its input; the
                // selected side's input is enabled only when AddTextIfYes or AddTextIfNo allows
                // it.
                viewModel.Questions[index].Answer.AnswerYesOrNo.Answer = answer;

                if (answer)
                {
                    viewModel.Questions[index].Answer.AnswerYesOrNo.AnswerIfNo = string.Empty;
                    viewModel.Questions[index].QuestionYesOrNo.IsEnabledTextNo = false;
                    viewModel.Questions[index].QuestionYesOrNo.IsYesChecked = true;
                    viewModel.Questions[index].QuestionYesOrNo.IsNoChecked = false;

                    if (viewModel.Questions[index].QuestionYesOrNo.AddTextIfYes)
                    {
                        viewModel.Questions[index].QuestionYesOrNo.IsEnabledTextYes = true;
                    }
                }
                else
                {
                    viewModel.Questions[index].Answer.AnswerYesOrNo.AnswerIfYes = string.Empty;
                    viewModel.Questions[index].QuestionYesOrNo.IsEnabledTextYes = false;
                    viewModel.Questions[index].QuestionYesOrNo.IsYesChecked = false;
                    viewModel.Questions[index].QuestionYesOrNo.IsNoChecked = true;

                    if (viewModel.Questions[index].QuestionYesOrNo.AddTextIfNo)
                    {
                        viewModel.Questions[index].QuestionYesOrNo.IsEnabledTextNo = true;
                    }
                }
            }
        }

        /// <summary>
        /// Scale question: the tapped item's ParentId locates the question, and each scale item is
        /// marked selected only when its Value equals the tapped one; with values 1 to 5, tapping 3
        /// selects just 3.
        /// </summary>
        private void ScaleTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (!(e is TappedEventArgs args)
                || !(args.Parameter is DynamicFormQuestionScaleItemModel item))
            {
                return;
            }

            var index = viewModel.Questions.FindIndex(x => x.Id == item.ParentId);

            for (var i = 0; i < viewModel.Questions[index].QuestionScale.Items.Count; i++)
            {
                var questionScale = viewModel.Questions[index].QuestionScale.Items[i];
                questionScale.IsSelected = item.Value == questionScale.Value;
                viewModel.Questions[index].QuestionScale.Items[i] = questionScale;
            }

            // The answer stores the scale value itself, not the item's position in the list.
            viewModel.Questions[index].Answer.AnswerScale = item.Value;
        }
    }
}
