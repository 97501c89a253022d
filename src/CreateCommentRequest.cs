/*
 * Request body that adds a comment: the target kind and id, a username and the comment text.
 */
namespace Pelberia.Mobile
{
    public class CreateCommentRequest
    {
        public CommentTypeEnum CommentType { get; set; }
        public int RelatedId { get; set; }
        public string Username { get; set; }
        public string Comment { get; set; }
    }
}
