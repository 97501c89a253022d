/*
 * Picks the row template for a dynamic-form question. The five template properties are set from
 * outside, and the selector only chooses among them.
 */
using Xamarin.Forms;

namespace Pelberia.Mobile.Controls
{
    // Gabarit d'une question de formulaire dynamique (sondage, événement) selon son type.
    public class DynamicFormQuestionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmployeeTopTemplate { get; set; }
        public DataTemplate ListTemplate { get; set; }
        public DataTemplate ScaleTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate YesNoTemplate { get; set; }

        /// <summary>
        /// The item is cast without a check, so anything other than a DynamicFormQuestionModel
        /// throws. Text and any unlisted TypeId, including 0, fall to TextTemplate. For example,
        /// TypeId 4 is Scale and picks ScaleTemplate.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => ((DynamicFormQuestionModel)item).TypeId switch
        {
            DynamicFormQuestionTypeEnum.YesNo => YesNoTemplate,
            DynamicFormQuestionTypeEnum.List => ListTemplate,
            DynamicFormQuestionTypeEnum.Scale => ScaleTemplate,
            DynamicFormQuestionTypeEnum.EmployeeTop => EmployeeTopTemplate,
            _ => TextTemplate
        };
    }
}
