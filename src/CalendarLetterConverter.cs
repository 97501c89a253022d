/*
 * Turns a DateTime, or an int date key read through DateTimeHelper.ConvertFromDateKey, into a
 * one-letter weekday label from the localized resources. Any other input, including null, gives an
 * empty string.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class CalendarLetterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;

            if (value is DateTime dtValue)
            {
                date = dtValue;
            }
            else if (value is int intValue)
            {
                date = DateTimeHelper.ConvertFromDateKey(intValue);
            }
            else
            {
                return string.Empty;
            }

            // DayOfWeek casts to 0 for Sunday through 6 for Saturday, so a Monday builds the key
            // DayOfWeek1OneLetter. The lookup uses Resources.Culture, not the binding's culture
            // argument.
            var dayOfWeek = ((int)date.DayOfWeek).ToString();
            return Resources.ResourceManager.GetString($"DayOfWeek{dayOfWeek}OneLetter", Resources.Culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
