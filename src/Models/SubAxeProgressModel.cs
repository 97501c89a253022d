/*
 * Exam and success counts for one sub-axis, by id.
 */
namespace Pelberia.Mobile.Models
{
    public class SubAxeProgressModel
    {
        public int Id { get; set; }
        public int ExamCount { get; set; }
        public int SuccessCount { get; set; }


    }
}
