/*
 * Turns an integer date key into a full weekday name through DateTimeHelper.ConvertFromDateKey.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DisplayDayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                var convertedValue = (int)value;

                // "dddd" gives the full day name, localized with Resources.Culture rather than the
                // culture argument passed in by the binding.
                return DateTimeHelper.ConvertFromDateKey(convertedValue)
                    .ToString("dddd", Resources.Culture);
            }
            else
            {
                // Null and non-int values show nothing.
                return string.Empty;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }


}
