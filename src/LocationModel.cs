/*
 * A position reading with optional accuracy and a LocationStatusEnum status.
 */
namespace Pelberia.Mobile
{
    public class LocationModel
    {
        public double? Accuracy { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public LocationStatusEnum Status { get; set; }
    }
}
