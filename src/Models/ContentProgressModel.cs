/*
 * Exam and success counts for one content item.
 */
namespace Pelberia.Mobile.Models
{
    public class ContentProgressModel
    {
        public int Id { get; set; }
         public int ExamCount { get; set; }
        public int SuccessCount { get; set; }
    }
}
