/*
 * A comment message on a question, together with its username.
 */
namespace Pelberia.Mobile
{
    public class QuestionCommentMessageModel
    {
        public string Message { get; set; }
        public string Username { get; set; }
    }
}
