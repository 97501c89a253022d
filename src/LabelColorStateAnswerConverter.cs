/*
 * Binding converter that colors a label by whether an answer was right.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class LabelColorStateAnswerConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed true gets the first color; false, null or any non-bool value gets the
        /// second.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool wellAnswered && wellAnswered ? Color.FromHex("#6AA84F") : Color.FromHex("#E3173E");
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
