/*
 * Questions and answer kept as raw strings, with no parsing here.
 */
namespace Pelberia.Mobile
{
    public class DynamicFormLocalizedModel
    {
        public string QuestionsRaw { get; set; }
        public string AnswerRaw { get; set; }
    }
}
