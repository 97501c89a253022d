/*
 * Formats a Color as an #AARRGGBB hex string by scaling each 0–1 channel by 255 and truncating, so
 * opaque red gives #FFFF0000.
 */
namespace Xamarin.Forms
{
    public static class ColorExtensions
    {
        public static string ToHexString(this Color color)
        {
            int r = (int)(color.R * 255);
            int g = (int)(color.G * 255);
            int b = (int)(color.B * 255);
            int a = (int)(color.A * 255);

            return $"#{a:X2}{r:X2}{g:X2}{b:X2}";
        }
    }
}
