/*
 * How many employees are asked for, and whether every answer is mandatory.
 */
namespace Pelberia.Mobile
{
    public class DynamicFormQuestionEmployeeTopModel
    {
        public int Quantity { get; set; }
        public bool AreAllAnswersMandatory { get; set; }
    }
}
