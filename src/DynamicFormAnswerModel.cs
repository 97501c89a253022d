/*
 * Answer to one question, keyed by QuestionId, with one field for each question type. AnswerScale
 * is nullable, so a missing scale value is null and stays distinct from 0.
 */
using System;

namespace Pelberia.Mobile
{
    public class DynamicFormAnswerModel
    {
        public Guid QuestionId { get; set; }
        public string AnswerText { get; set; }
        public DynamicFormAnswerYesOrNoModel AnswerYesOrNo { get; set; }
        public DynamicFormAnswerListModel AnswerList { get; set; }
        public int? AnswerScale { get; set; }
        public DynamicFormAnswerEmployeeTopModel AnswerEmployeeTop { get; set; }
    }
}
