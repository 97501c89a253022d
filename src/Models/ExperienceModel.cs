/*
 * Hours accumulated per activity code and name.
 */
namespace Pelberia.Mobile.Models
{
    public class ExperienceModel
    {
        public int CodeActivity { get; set; }
        public string ActivityName { get; set; }
        public double Hours { get; set; }
    }
}
