/*
 * Answer to an EmployeeTop question: the employees chosen, each with its Position.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class DynamicFormAnswerEmployeeTopModel
    {
        public List<DynamicFormEmployeeTopModel> EmployeeTops { get; set; }
    }
}
