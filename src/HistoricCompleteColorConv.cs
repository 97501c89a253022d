/*
 * Turns a completion flag into a hex colour read from the application resources. True gives
 * OkTextColor and false gives PelberiaColor; each must exist and be a Color.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class HistoricCompleteColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is bool)
            { 
                var state = (bool)value ? "OkTextColor" : "PelberiaColor";
                return ((Color)Application.Current.Resources[state]).ToHex();
            }
            else
            {
                // Null and non-bool values return Color.Default itself rather than a hex string,
                // so the result type depends on the input.
                return Color.Default;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
