/*
 * Formats a decimal bound value as a time string through DateTimeHelper.DecimalToTimeString. It
 * returns "00:00" for null or any other type; a boxed int or double also fails the decimal check
 * and gets "00:00".
 */
using Pelberia.Mobile.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DecimalToTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal)
            {
                var convertedValue = (decimal)value;

                return DateTimeHelper.DecimalToTimeString(convertedValue);
            }
            else
            {
                return "00:00";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
