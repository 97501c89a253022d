/*
 * Returns the bold font resource when the bound integer equals the integer in the converter
 * parameter, otherwise the regular font. For example, value 3 with parameter "3" is bold and value
 * 2 is regular.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class TimesheetEntryFontFamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int convertedValue && parameter is string convertedParameter)
            {
                // int.Parse throws if the parameter string is not an integer.
                if (convertedValue == int.Parse(convertedParameter))
                {
                    return Application.Current.Resources["Montserrat-Bold"];
                }
                else
                {
                    return Application.Current.Resources["Montserrat-Regular"];
                }
            }

            // A non-int value or a non-string parameter also gets the regular font.
            return Application.Current.Resources["Montserrat-Regular"];
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
