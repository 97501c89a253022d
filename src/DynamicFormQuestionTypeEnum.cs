/*
 * Starts at 1, so 0 names no type; EmployeeTop is 5.
 */
namespace Pelberia.Mobile
{
    public enum DynamicFormQuestionTypeEnum
    {
        Text = 1,
        YesNo,
        List,
        Scale,
        EmployeeTop
    }
}
