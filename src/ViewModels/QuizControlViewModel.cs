/*
 * Builds the quiz shown for a content and tracks which question is current. The constructor takes
 * the exam questions from the ContentViewModel and calls PrepareQuiz. PrepareQuiz either draws a
 * new set of up to five questions or rebuilds a saved set from a progress record, turning each
 * question into a TrainingQuestionModel with a 1-based Position and its responses. Position then
 * points at the first unanswered question, and IncrementPosition moves CurrentQuestion forward one
 * step at a time.
 */
using Syncfusion.DataSource.Extensions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models;
using System.Collections.Generic;
using System.Linq;

namespace Pelberia.Mobile.ViewModels
{
    public class QuizControlViewModel : BaseViewModel
    {
        /// <summary>
        /// Same list object as content.ContentModel.Exam.Questions, not a copy.
        /// </summary>
        private readonly List<Question> questions;
        private TrainingQuestionModel currentQuestion;
        private int position;
        private List<TrainingQuestionModel> questionsList;
        private IEnumerable<Question> quiz;
        private bool ready;
        private bool wellAnswered;

        /// <summary>
        /// Needs content.ContentModel.Exam to be set. A null userContentModel starts a new quiz,
        /// and a non-null one resumes the saved one.
        /// </summary>
        public QuizControlViewModel(ContentViewModel content, UserContentModel userContentModel)
        {
            questions = content.ContentModel.Exam.Questions;
            CategoryEnum = content.CategoryEnum;
            Title = content.ContentModel.Name;
            PrepareQuiz(userContentModel);
        }

        public CategoryEnum CategoryEnum { get; set; }

        public TrainingQuestionModel CurrentQuestion
        {
            get => currentQuestion;
            set
            {
                currentQuestion = value;
                NotifyPropertyChanged("CurrentQuestion");
            }
        }

        public string Logo => LogoHelper.GetLogoFromCategory(CategoryEnum);

        public int NextSequence { get; set; }

        public int Position
        {
            get => position;
            set
            {
                position = value;
                NotifyPropertyChanged("Position");
            }
        }

        public List<TrainingQuestionModel> Questions
        {
            get => questionsList;
            set
            {
                questionsList = value;
                NotifyPropertyChanged("Questions");
            }
        }

        public bool Ready
        {
            get => ready;
            set
            {
                ready = value;
                NotifyPropertyChanged("Ready");
            }
        }

        /// <summary>
        /// At most five, since PrepareQuiz keeps up to five drawn questions or the five saved ones.
        /// </summary>
        public int TotalQuestions => Questions.Count;

        public bool WellAnswered
        {
            get => wellAnswered;
            set
            {
                wellAnswered = value;
                NotifyPropertyChanged("WellAnswered");
            }
        }

        public int WellAnsweredCount => Questions.FindAll(x => x.WellAnswered).Count;

        /// <summary>
        /// Position is 1-based, so moving from 1 to 2 shows Questions[1]. Callers advance only
        /// while Position is below TotalQuestions, because Questions[Position - 1] needs Position
        /// to be at most Count.
        /// </summary>
        public void IncrementPosition()
        {
            Position++;
            CurrentQuestion = Questions[Position - 1];
            currentQuestion.Responses = Questions[Position - 1].Responses;
        }

        public void PrepareQuiz(UserContentModel userContentModel)
        {
            TrainingQuestionModel questionModel;
            TrainingResponseModel responseModel;

            // Without exam questions the quiz is empty and Position stays 0, so CurrentQuestion is
            // never set.
            if (this.questions == null)
            {
                Questions = new List<TrainingQuestionModel>();
                return;
            }

            List<TrainingQuestionModel> questions = new List<TrainingQuestionModel>();

            // New attempt: the questions and each question's answers are shuffled, then up to the
            // first five are kept, so an exam with three questions uses all three. Take is lazy
            // and is evaluated by the ToList call below.
            if (userContentModel == null)
            {
                this.questions.Shuffle();
                this.questions.ForEach(q => q.Responses.Shuffle());
                quiz = this.questions.Take(5);
            }
            else
            {
                // Resume: the five saved question ids are looked up in order, so slot 1 holds
                // Question01Id and so on, and the answers keep the order they have in the exam
                // data.
                var qs = new List<Question>();
                qs.Add(this.questions.Find(x => x.Id == userContentModel.Question01Id));
                qs.Add(this.questions.Find(x => x.Id == userContentModel.Question02Id));
                qs.Add(this.questions.Find(x => x.Id == userContentModel.Question03Id));
                qs.Add(this.questions.Find(x => x.Id == userContentModel.Question04Id));
                qs.Add(this.questions.Find(x => x.Id == userContentModel.Question05Id));
                quiz = qs;
            }

            var position = 0;
            quiz.ToList().ForEach(q =>
            {
                position++;
                questionModel = new TrainingQuestionModel();
                questionModel.Id = q.Id;
                questionModel.Position = position;
                questionModel.Text = q.QuestionText;
                questionModel.ImageUrl = q.ImageUrl;
                questionModel.Responses = new List<TrainingResponseModel>();

                // HasRespond marks a slot as answered when its saved success flag has a value,
                // whether true or false.
                if (userContentModel != null)
                {
                    switch (position)
                    {
                        case 1:
                            questionModel.HasRespond = userContentModel.Question01Success.HasValue;
                            break;
                        case 2:
                            questionModel.HasRespond = userContentModel.Question02Success.HasValue;
                            break;
                        case 3:
                            questionModel.HasRespond = userContentModel.Question03Success.HasValue;
                            break;
                        case 4:
                            questionModel.HasRespond = userContentModel.Question04Success.HasValue;
                            break;
                        case 5:
                            questionModel.HasRespond = userContentModel.Question05Success.HasValue;
                            break;
                    }
                }

                q.Responses.ForEach(r =>
                {
                    responseModel = new TrainingResponseModel();
                    responseModel.IsCorrect = r.Correct;
                    responseModel.Text = r.ResponseChoice;
                    responseModel.Id = r.Id;
                    responseModel.QuestionId = questionModel.Id;
                    questionModel.Responses.Add(responseModel);
                });
                questions.Add(questionModel);
            });

            Questions = questions;
            // Picks the first unanswered slot: if Question01Success and Question02Success are set
            // but Question03Success is null, Position becomes 3. When all five are answered, no
            // branch runs and Position keeps its earlier value, which is 0 after the constructor.
            if (userContentModel == null)
            {
                Position = 1;
            }
            else if (!userContentModel.Question01Success.HasValue)
            {
                Position = 1;
            }
            else if (!userContentModel.Question02Success.HasValue)
            {
                Position = 2;
            }
            else if (!userContentModel.Question03Success.HasValue)
            {
                Position = 3;
            }
            else if (!userContentModel.Question04Success.HasValue)
            {
                Position = 4;
            }
            else if (!userContentModel.Question05Success.HasValue)
            {
                Position = 5;
            }

            // The range check leaves CurrentQuestion unset when Position is 0 or beyond the list.
            if (Position > 0 && Position <= Questions.Count)
            {
                CurrentQuestion = Questions[Position - 1];
            }
        }
    }
}
