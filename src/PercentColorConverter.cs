/*
 * Returns white as a hex string when the bound value is true. Otherwise it returns the hex form of
 * the LabelItemColor resource, which must exist in the application resources and be a Color.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PercentColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            { 
                return Color.White.ToHex();
            }
            else
            {
                return ((Color)Application.Current.Resources["LabelItemColor"]).ToHex();
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
