/*
 * Converter that formats an int time key for display through DateTimeHelper.
 */
using System;
using System.Globalization;
using Pelberia.Mobile.Helpers;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Heure en TimeAltKey (HHmmss) affichée « HH:mm ».
    public class TimeAltKeyToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // DateTimeHelper.ConvertTimeAltKeyToString does the formatting. Null or any non-int
            // value gives an empty string rather than a placeholder.
            return value is int timeAltKey ? DateTimeHelper.ConvertTimeAltKeyToString(timeAltKey) : string.Empty;
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
