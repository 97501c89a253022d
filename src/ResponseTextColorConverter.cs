/*
 * Converter that picks a text color by whether a response was given.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class ResponseTextColorConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed true gives black; false, null or any non-bool gives dim gray.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool hasRespond && hasRespond ? Color.Black : Color.DimGray;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
