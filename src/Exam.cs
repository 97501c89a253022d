/*
 * Exam definition that adds a name, a description, a question list and a score to the version
 * inherited from ExamBase.
 */
using System.Collections.Generic;

namespace Pelberia.Mobile
{
    public class Exam : ExamBase
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public List<Question> Questions { get; set; }
        public int Score { get; set; }
    }
}
