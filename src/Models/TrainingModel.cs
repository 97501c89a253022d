/*
 * A training with its id, category id, name and logo path.
 */
namespace Pelberia.Mobile.Models
{
    public class TrainingModel
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public string LogoPath { get; set; }
    }
}
