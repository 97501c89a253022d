/*
 * Maps a bool flag to one of two fixed hex colours, without reading any theme resource.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class BackgroundColorStateAnswerConverter : IValueConverter
    {
        /// <summary>
        /// True picks the first colour; false, null or any non-bool value picks the second.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool wellAnswered && wellAnswered ? Color.FromHex("#D4E9C4") : Color.FromHex("#FDE1E3");
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
