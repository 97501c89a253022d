/*
 * Server result after an answer: points, result, sequence and a completion flag.
 */
namespace Pelberia.Mobile.Models
{
    public class UpdateAnsweredQuestionResponseModel
    {
        public bool IsComplete { get; set; }
        public int Points { get; set; }
        public int Result { get; set; }
        public int Sequence { get; set; }
    }
}
