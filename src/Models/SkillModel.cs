/*
 * Name of one skill.
 */
namespace Pelberia.Mobile.Models
{
    public class SkillModel
    {
        public string SkillName { get; set; }
    }
}
