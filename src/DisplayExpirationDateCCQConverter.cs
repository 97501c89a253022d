/*
 * Formats a bound date with a format carried in the converter parameter. When the value isn't a
 * DateTime, it returns a localized not-found message instead.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DisplayExpirationDateCCQConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is split on '|': the first part is the date format, and an optional
            // second part equal to "I" selects the issue-date message, e.g. "yyyy-MM-dd|I".
            var tabParam = (parameter as string).Split('|');

            if (value is DateTime dateTime)
            {
                return dateTime.ToString(tabParam[0], Resources.Culture);
            }
            else
            {
                if (tabParam.Length == 2 && tabParam[1] == "I")
                {
                    return Resources.IssueDateNotFound;
                }
            }

            // Used for every non-date value unless the parameter had exactly two parts ending in
            // "I".
            return Resources.ExpirationDateNotFound;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
