using System;

namespace Pelberia.Mobile
{
    /// <summary>
    /// One entry of ExamResult.QuestionResults.
    /// </summary>
    public class QuestionResult
    {
        public Guid ChoiceId { get; set; }

        /// <summary>
        /// allow to know if the question has been answered correctly by the user
        /// </summary>
        public bool Response { get; set; }
    }
}
