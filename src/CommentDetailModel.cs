/*
 * One piece of comment text paired with a username.
 */
namespace Pelberia.Mobile
{
    public class CommentDetailModel
    {
        public string Detail { get; set; }
        public string Username { get; set; }
    }
}
