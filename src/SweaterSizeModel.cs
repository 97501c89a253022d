/*
 * A sweater size choice with its id and display name.
 */
namespace Pelberia.Mobile
{
    public class SweaterSizeModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
