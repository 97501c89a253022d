/*
 * Request reporting one question's outcome, with its number, question group, context id and a
 * mandatory-content flag.
 */
using System;

namespace Pelberia.Mobile.Models
{
    public class UpdateAnsweredQuestionResponseRequest
    {
        public Guid ContextId { get; set; }
        public ExamQuestionGroupModel ExamQuestionGroup { get; set; }
        public bool IsMandatoryContent { get; set; }
        public int QuestionNumber { get; set; }
        public bool QuestionSuccess { get; set; }
    }
}
