/*
 * Compares the OS version or a given Version against major and minor, or major, minor and build,
 * thresholds, and parses version strings. The Greater variants are strict at the first part that
 * differs, and the OrEqualTo variants also accept an equal minor.
 */
using System;

namespace Pelberia.Mobile
{
    internal class VersionUtils
    {
        /// <summary>
        /// With an OS version of 10.1, the arguments (10, 0) give true and (10, 1) give false.
        /// </summary>
        public static bool IsOSVersionGreater(int major, int minor)
        {
            var comparing = Environment.OSVersion.Version;

            return (comparing.Major > major || (comparing.Major == major && comparing.Minor > minor));
        }

        public static bool IsOSVersionGreaterOrEqualTo(int major, int minor)
        {
            var comparing = Environment.OSVersion.Version;

            return (comparing.Major > major || (comparing.Major == major && comparing.Minor >= minor));
        }

        /// <summary>
        /// TryParse reports invalid text as false, and the catch turns any exception into false as
        /// well.
        /// </summary>
        public static bool IsValid(string version)
        {
            try
            {
                System.Version outValue;
                return System.Version.TryParse(version, out outValue);
            }
            catch
            {
                return false;
            }
        }

		public static bool IsVersionGreater(Version value, int major, int minor)
		{
			return (value.Major > major || (value.Major == major && value.Minor > minor));
		}

        /// <summary>
        /// Build is compared only when major and minor are equal: 2.3.5 against (2, 3, 4) gives
        /// true, while 2.4.0 is already greater through its minor.
        /// </summary>
        public static bool IsVersionGreater(Version value, int major, int minor, int build)
        {
            return (value.Major > major ||
                   (value.Major == major && value.Minor > minor) ||
                    value.Major == major && value.Minor == minor && value.Build > build);
        }

		public static bool IsVersionGreaterOrEqualTo(Version value, int major, int minor)
		{
			return (value.Major > major || (value.Major == major && value.Minor >= minor));
		}

        public static string ToThreePartVersion(string version) => ToThreePartVersion(new Version(version));

        public static string ToThreePartVersion(Version version) => version.Major + "." + version.Minor + "." + version.Build;
    }
}
