/*
 * Binding converter that picks a background color from an integer result.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class HistoricBackgroundColorConverter : IValueConverter
    {
        /// <summary>
        /// Ints of 80 or more get the first color and lower ints the second, so 80 gives the first
        /// and 79 the second. Null or non-int values give Transparent.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int result ? (result >= 80 ? Color.FromHex("#D4E9C4") : Color.FromHex("#FDE1E3")) : Color.Transparent;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
