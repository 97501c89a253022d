/*
 * Runs a quiz one question at a time. Checkbox changes record the user's choices and enable the
 * verify button. Verify sends the current answer through the content view model and briefly shows
 * a result popup. Next either moves to the following question or, once the stored verify result
 * reports completion, shows the final score. Every click handler is guarded by the shared isTapped
 * flag. Next reads the result that verify stored, so it is only made visible after a successful
 * verify.
 */
using System;
using System.Threading.Tasks;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations
{
    /// <inheritdoc />
    /// <summary>
    /// Class that represents the exam page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamPage : ContentPage
    {
        private readonly ContentViewModel viewModel;
        /// <summary>
        /// Set at the start of each click handler and cleared at its end; a tap arriving while it
        /// is set is ignored.
        /// </summary>
        private bool isTapped;
        /// <summary>
        /// Net count for the current question: plus one per check event, minus one per uncheck. It
        /// is reset to zero when moving to the next question.
        /// </summary>
        private int questionCheckedCount;
        private QuizControlViewModel quizControlViewModel;
        /// <summary>
        /// Set once the completed score is shown, so Back no longer asks for confirmation.
        /// </summary>
        private bool testComplete;
        /// <summary>
        /// Last result returned by verify; next reads its IsComplete flag to decide between
        /// advancing and showing the score.
        /// </summary>
        private ResultData<UpdateAnsweredQuestionResponseModel> updateAnsweredQuestionResult;

        /// <summary>
        /// Exam page constructor.
        /// </summary>
        /// <param name="viewModel">The content view model.</param>
        /// <param name="userContentModel">The user content model.</param>
        public ExamPage(ContentViewModel viewModel, UserContentModel userContentModel = null)
        {
            InitializeComponent();
            // The template receives this page as root and as a parent value, so the generated
            // answer items can refer back to the page.
            questionListView.ItemTemplate = new DataTemplate(new ExamAnswerItemTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            answerStatePopup.PopupView.ContentTemplate = CreateAnswerStateTemplate();

            this.viewModel = viewModel;

            // Runs after viewModel is assigned, because the initializer reads viewModel for the
            // quiz and the border color.
            InitializeQuizControlViewModel(userContentModel);
        }

        /// <summary>
        /// Actions to perform when back button is clicked.
        /// </summary>
        private async void Back_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Confirmation is asked only when at least one question has been answered and the
            // score is not yet shown. Declining keeps the page open.
            if (quizControlViewModel.Questions.Exists(x => x.HasRespond) && !testComplete)
            {
                if (await DisplayAlert(Properties.Resources.Warning, Properties.Resources.AreYouSureToLeaveQuiz, Properties.Resources.Yes,
                    Properties.Resources.No))
                {
                    // Runs before popping, so the view model is told the quiz was abandoned before
                    // the page closes.
                    viewModel.LeaveBeforeFinishing();

                    await Navigation.PopModalAsync();
                }
            }
            else
            {
                await Navigation.PopModalAsync();
            }
            
            // Reached after the awaited dialog and navigation, so taps stay blocked during them.
            isTapped = false;
        }

        /// <summary>
        /// Actions to perform when next button is clicked.
        /// </summary>
        private void btnNext_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            if (updateAnsweredQuestionResult.Data.IsComplete)
            {
                testComplete = true;

                btnNext.IsVisible = false;
                gridQuestion.IsVisible = false;
                questionListView.IsVisible = false;
                StackLayoutQuizCompleted.IsVisible = true;
                lblPercent.Text = updateAnsweredQuestionResult.Data.Result + "%";

                // The pass threshold is 80: a Result of 80 shows success and 79 shows failure.
                if (updateAnsweredQuestionResult.Data.Result >= 80)
                {
                    lblQuizFail.IsVisible = false;
                    lblQuizSuccess.IsVisible = true;
                    lblScore.Text = updateAnsweredQuestionResult.Data.Points.ToString();

                    // The points-won layout appears only when Sequence is below 3.
                    if (updateAnsweredQuestionResult.Data.Sequence < 3)
                    {
                        pointsWonLayout.IsVisible = true;
                    }

                    insideScorePancakeView.BackgroundColor = Color.FromHex("#D4E9C4");
                }
                else
                {
                    insideScorePancakeView.BackgroundColor = Color.FromHex("#FDE1E3");
                    lblQuizFail.IsVisible = true;
                    lblQuizSuccess.IsVisible = false;

                    // On failure the stored result is replaced with a new empty ResultData,
                    // discarding the completion data.
                    updateAnsweredQuestionResult = new ResultData<UpdateAnsweredQuestionResponseModel>();
                }
            }
            else
            {
                // Advancing hides next and shows verify disabled; it becomes enabled when a
                // checkbox count becomes nonzero.
                quizControlViewModel.IncrementPosition();

                btnNext.IsVisible = false;

                btnVerify.IsEnabled = false;
                btnVerify.IsVisible = true;

                questionCheckedCount = 0;
            }

            isTapped = false;
        }

        /// <summary>
        /// Actions to perform when the verify button is clicked.
        /// </summary>
        private void btnVerify_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            // Position is one-based, so position 1 maps to index 0.
            int questionIndex = quizControlViewModel.Position - 1;
            // With no response chosen, only a warning is shown and the view model is not called.
            if (quizControlViewModel.Questions[questionIndex].Responses.FindAll(x => x.UserChoice).Count == 0)
            {
                DisplayAlert(Properties.Resources.Warning, Properties.Resources.NoResponseSelected, Properties.Resources.Ok);
            }
            else
            {
                // Only on position 1 are the ids of the first five questions sent as a group;
                // other positions pass null. Position 1 indexes Questions 0 to 4, so fewer than
                // five questions throws.
                updateAnsweredQuestionResult = viewModel.UpdateAnsweredQuestion(quizControlViewModel.Position,
                    quizControlViewModel.Questions[questionIndex].WellAnswered,
                    quizControlViewModel.Position == 1
                        ? new ExamQuestionGroupModel
                        {
                            Question01Id = quizControlViewModel.Questions[0].Id,
                            Question02Id = quizControlViewModel.Questions[1].Id,
                            Question03Id = quizControlViewModel.Questions[2].Id,
                            Question04Id = quizControlViewModel.Questions[3].Id,
                            Question05Id = quizControlViewModel.Questions[4].Id
                        }
                        : null);

                switch (updateAnsweredQuestionResult.Result)
                {
                    case Result.Success:
                        // Marking the question answered is what makes Back ask for confirmation
                        // from now on.
                        quizControlViewModel.Questions[questionIndex].HasRespond = true;
                        quizControlViewModel.Questions[questionIndex].Responses
                            .ForEach(x => x.HasRespond = true);
                        quizControlViewModel.WellAnswered = quizControlViewModel.Questions[questionIndex].WellAnswered;
                        // Reassigns the same Responses list, indexed as questionIndex, to
                        // CurrentQuestion.
                        quizControlViewModel.CurrentQuestion.Responses =
                            quizControlViewModel.Questions[quizControlViewModel.Position - 1].Responses;

                        btnVerify.IsVisible = false;

                        btnNext.IsVisible = true;

                        // The popup opens now and is closed two seconds later. The close is posted
                        // to the main thread because the delay runs on a background task.
                        answerStatePopup.Show(false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(2));
                            Device.BeginInvokeOnMainThread(() => answerStatePopup.IsOpen = false);
                        });
                        break;
                    case Result.InvalidData:
                        // The alert and the modal pop are started without awaiting them.
                        DisplayAlert(Properties.Resources.Error, Properties.Resources.CantContinueExam, Properties.Resources.Ok);

                        Navigation.PopModalAsync();

                        isTapped = false;
                        break;
                    default:
                        // Other results leave verify visible, so the user can try again.
                        DisplayAlert(Properties.Resources.Error, Properties.Resources.AnErrorHasOccurred, Properties.Resources.Ok);
                        break;
                }
            }

            isTapped = false;
        }

        /// <summary>
        /// Initializes the quiz control view model.
        /// </summary>
        /// <param name="userContentModel">The user content model.</param>
        private void InitializeQuizControlViewModel(UserContentModel userContentModel)
        {
            quizControlViewModel = new QuizControlViewModel(viewModel, userContentModel);
            // The page's XAML bindings resolve against the quiz control view model.
            BindingContext = quizControlViewModel;

            // The converter turns the category into a hex color string, and both borders use that
            // color. The question border is 15 thick and the score border is 7.
            var converter = new BackgroundColorCategoryConverter();
            questionPancakeView.Border = new Border();
            questionPancakeView.Border.Color =
                Color.FromHex(converter.Convert(viewModel.CategoryEnum, null, null, null).ToString());
            questionPancakeView.Border.Thickness = 15;

            scorePancakeView.Border = new Border();
            scorePancakeView.Border.Color =
                Color.FromHex(converter.Convert(viewModel.CategoryEnum, null, null, null).ToString());
            scorePancakeView.Border.Thickness = 7;
        }

        /// <summary>
        /// Actions to perform when a responses' check changes.
        /// </summary>
        private void SfCheckBox_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            // A null IsChecked counts as minus one. Example: check A (+1), check B (+1), uncheck A
            // (-1) gives 1, so verify stays enabled.
            questionCheckedCount += e.IsChecked.HasValue && e.IsChecked.Value ? 1 : -1;

            btnVerify.IsEnabled = questionCheckedCount != 0;

            var response = ((Syncfusion.XForms.Buttons.SfCheckBox) sender).BindingContext as TrainingResponseModel;
            // Without a TrainingResponseModel context, only the count and the button change.
            if (response == null)
            {
                return;
            }

            if (e.IsChecked != null)
            {
                // Writes the choice into the matching response in Questions, looked up by question
                // id and then by response id. Verify's empty-selection check reads these
                // UserChoice values.
                quizControlViewModel
                    .Questions.Find(x => x.Id == response.QuestionId)
                    .Responses.Find(x => x.Id == response.Id).UserChoice = e.IsChecked.Value;
            }
        }
    }
}
