/*
 * Gives a CornerRadius with the two top corners rounded to 30 when the bound value is true. False,
 * null and any non-bool value get four square corners.
 */
using Pelberia.Mobile.Helpers;
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PancakeLandingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return new CornerRadius(30,30, 0, 0);
            }
            else
            {
                return new CornerRadius(0,0, 0, 0);
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
