/*
 * Wraps HTML fragments in a full UTF-8 page with fixed font styling, including an N/A placeholder.
 */
namespace Pelberia.Mobile.Helpers
{
    public class HtmlHelper
    {
        public static string CompleteHtml(string html, int fontSize = 14)
        {
            return string.Format("<html><head><meta charset=\"utf-8\"></head><body style=\"font: {0}px; font-family: Montserrat-Medium;\">{1}</body></html>", fontSize, html);
        }

        public static string NotAvailable()
        {
            // Uses the default size of 14.
            return CompleteHtml("<em>N/A</em>");
        }
    }
}
