/*
 * Converter that picks an icon glyph string by whether an answer was right.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class StateAnswerConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed true gets the first glyph; false, null or any non-bool gets the second.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool wellAnswered && wellAnswered ? "\uF12C" : "\uF156";
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
