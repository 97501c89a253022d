/*
 * One labelled value of a concrete pouring, with an orientation number.
 */
namespace Pelberia.Mobile
{
    public class ConcretePouringDetailModel
    {
        public string Description { get; set; }
        public string DetailValue { get; set; }
        public int Orientation { get; set; }
    }
}
