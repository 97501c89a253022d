/*
 * A content item paired with its completion percent and possible points.
 */
namespace Pelberia.Mobile.Models
{
    public class ContentWithPercentModel
    {
        public ContentModel Content { get; set; }
        public int Percent { get; set; }
        public int PossibilityPoints { get; set; }
    }
}
