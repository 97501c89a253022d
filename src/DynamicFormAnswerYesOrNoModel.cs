/*
 * Yes-or-no answer with an optional text for each side.
 */
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormAnswerYesOrNoModel : BaseModel
    {
        private string answerIfYes;
        private string answerIfNo;

        /// <summary>
        /// Null means neither side is set. Unlike the two texts, this property does not go through
        /// SetProperty.
        /// </summary>
        public bool? Answer { get; set; }
        public string AnswerIfYes { get => answerIfYes; set => SetProperty(ref answerIfYes, value); }
        public string AnswerIfNo { get => answerIfNo; set => SetProperty(ref answerIfNo, value); }
    }
}
