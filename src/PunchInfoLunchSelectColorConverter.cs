/*
 * Highlights the lunch option matching a nullable bool: parameter "0" stands for false and "1" for
 * true. A match returns PelberiaColor as hex, and everything else returns #D2D2D2.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PunchInfoLunchSelectColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0 || !(parameter is string paramString))
            {
                return "#D2D2D2";
            }

            // values[0] must be a boxed bool or null; null means nothing is chosen yet and gives
            // the fixed colour.
            var punchValue = (bool?)values[0];
            if (punchValue == null)
            {
                return "#D2D2D2";
            }
            // E.g. value false with parameter "0" highlights, and value false with parameter "1"
            // doesn't.
            if (paramString == "0" && punchValue is false)
            {
                return ((Color)Application.Current.Resources["PelberiaColor"]).ToHex();
            }
            else if (paramString == "1" && punchValue == true)
            {
                return ((Color)Application.Current.Resources["PelberiaColor"]).ToHex();
            }
            return "#D2D2D2";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
