// Stand-in for Xamarin.Essentials: the device facts, as the host sets them.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Xamarin.Essentials reads these from the device and offers no setters; here they are
        /// fixed defaults the host may overwrite.
        /// </summary>
        public static string Model { get; set; } = "Host";
        public static string Name { get; set; } = "Host";
        public static string VersionString { get; set; } = "1.0";
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
        public static DeviceIdiom Idiom { get; set; } = new DeviceIdiom("Phone");
    }

    public readonly record struct DevicePlatform
    {
        private readonly string name;
        public DevicePlatform(string name) => this.name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public override string ToString() => name;
    }

    public readonly record struct DeviceIdiom
    {
        private readonly string name;
        public DeviceIdiom(string name) => this.name = name;
        public override string ToString() => name;
    }
}
