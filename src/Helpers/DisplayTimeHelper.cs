/*
 * Drops a trailing ":ss" from a time string, so "07:30:00" becomes "07:30".
 */
namespace Pelberia.Mobile.Helpers
{
    public class DisplayTimeHelper
    {
        public static string WithoutSeconds(string time)
        {
            return time.Substring(0, time.Length - 3);
        }
    }
}
