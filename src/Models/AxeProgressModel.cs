/*
 * Progress counts of exams taken and passed within one category.
 */
namespace Pelberia.Mobile.Models
{
    public class AxeProgressModel
    {
        public int CategoryId { get; set; }
        public int ExamCount { get; set; }
        public int SuccessCount { get; set; }
    }


}
