/*
 * One question of a dynamic form. TypeId drives the template choice in
 * DynamicFormQuestionTemplateSelector. There is one detail object for each non-Text type, plus the
 * answer given.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormQuestionModel : BaseModel
    {
        private bool showError;

        public Guid Id { get; set; }
        public DynamicFormQuestionTypeEnum TypeId { get; set; }
        public string LabelToDisplay { get; set; }
        public string ElementRaw { get; set; }
        /// <summary>
        /// A plain flag; the question model itself holds no validation.
        /// </summary>
        public bool AnswerIsMandatory { get; set; }
        public DynamicFormAnswerModel Answer { get; set; }
        public DynamicFormQuestionYesOrNoModel QuestionYesOrNo { get; set; }
        public DynamicFormQuestionListModel QuestionList { get; set; }
        public DynamicFormQuestionScaleModel QuestionScale { get; set; }
        public DynamicFormQuestionEmployeeTopModel QuestionEmployeeTop { get; set; }
        /// <summary>
        /// ShowError is the only property here that goes through SetProperty.
        /// </summary>
        public bool ShowError { get => showError; set => SetProperty(ref showError, value); }
    }
}
