/*
 * Device and app version details attached to requests. DeviceName and Model carry the
 * Newtonsoft.Json JsonProperty attribute, which marks them explicitly for serialization.
 */
using Newtonsoft.Json;

namespace Pelberia.Mobile.Models
{
    public class VersionHeaderModel
    {
        public DeviceEnum Device { get; set; }
        public string DeviceId { get; set; }
        [JsonProperty]
        public string DeviceName { get; set; }
        public string DeviceVersion { get; set; }
        public int Idiom { get; set; }
        [JsonProperty]
        public string Model { get; set; }
        public string Version { get; set; }
    }
}
