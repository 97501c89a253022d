/*
 * Number of likes on an item.
 */
namespace Pelberia.Mobile.Models
{
    public class LikeModel
    {
        public int LikeCount { get; set; }
    }
}
