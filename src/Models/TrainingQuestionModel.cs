/*
 * Quiz question with its ordered position, optional image and bindable list of response choices.
 * WellAnswered compares each response's user choice with its correct flag.
 */
using System;
using System.Collections.Generic;

using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile.Models
{
    public class TrainingQuestionModel : BaseModel
    {
        #region Backing field

        private List<TrainingResponseModel> responses;

        #endregion Backing field

        public bool HasRespond { get; set; }
        public Guid Id { get; set; }
        public string ImageUrl { get; set; }
        public int Position { get; set; }

        public List<TrainingResponseModel> Responses { get => responses; set { responses = value; NotifyPropertyChanged(nameof(Responses)); } }

        public string Text { get; set; }
        /// <summary>
        /// True only when every response's UserChoice equals its IsCorrect, so an empty list counts
        /// as correct and a null list throws. It raises no change notification of its own.
        /// </summary>
        public bool WellAnswered { get { foreach (var response in Responses) { if (response.IsCorrect != response.UserChoice) { return false; } } return true; } }
    }
}
