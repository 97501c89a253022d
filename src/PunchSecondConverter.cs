/*
 * Formats a single bound int of seconds through DateTimeHelper.ConvertSecondsToString. Parameter
 * "1" turns on the helper's second argument, and its third argument is always false.
 */
using System;
using System.Globalization;
using Pelberia.Mobile.Helpers;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PunchSecondConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int seconds;
            string paramString;

            // Exactly one value is accepted. No value, several values, a non-int, or a non-string
            // parameter gives an empty string.
            if (values == null || values.Length != 1 || !(values[0] is int) || !(parameter is string))
            {
                return string.Empty;
            }

            seconds = (int)values[0];
            paramString = (string)parameter;

            return DateTimeHelper.ConvertSecondsToString(seconds, paramString == "1", false);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
