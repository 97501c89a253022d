/*
 * Visibility converter that is true when an int percent is zero or more.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class ProgressVisibleConverter : IValueConverter
    {
        /// <summary>
        /// For example, 0 gives true, while -1, null or a non-int gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int percent && percent >= 0;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
