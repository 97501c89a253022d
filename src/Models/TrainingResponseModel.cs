/*
 * One answer choice of a quiz question, bound to the UI through BaseModel. Every property except
 * QuestionId raises a change notification on each assignment, so toggling UserChoice or revealing
 * IsCorrect refreshes the view. TrainingQuestionModel.WellAnswered reads UserChoice and IsCorrect.
 */
using System;

using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Models
{
    public class TrainingResponseModel : BaseModel
    {
        #region Backing field

        private bool hasRespond;
        private Guid id;
        private bool isCorrect;
        private string text;
        private bool userChoice;

        #endregion Backing field

        public bool HasRespond { get => hasRespond; set { hasRespond = value; NotifyPropertyChanged(nameof(HasRespond)); } }
        public Guid Id { get => id; set { id = value; NotifyPropertyChanged(nameof(Id)); } }
        public bool IsCorrect { get => isCorrect; set { isCorrect = value; NotifyPropertyChanged(nameof(IsCorrect)); } }
        public Guid QuestionId { get; set; }
        public string Text { get => text; set { text = value; NotifyPropertyChanged(nameof(Text)); } }
        public bool UserChoice { get => userChoice; set { userChoice = value; NotifyPropertyChanged(nameof(UserChoice)); } }
    }
}
