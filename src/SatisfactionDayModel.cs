/*
 * A user's satisfaction answer for a project day, keyed by username, date key and project number,
 * with a comment.
 */
namespace Pelberia.Mobile
{
    public class SatisfactionDayModel
    {
        public string Username { get; set; }
        public int ProjectDateKey { get; set; }
        public string ProjectNumber { get; set; }
        public SatisfactionDayAnswerEnum Answer { get; set; }
        public string Comment { get; set; }
    }
}
