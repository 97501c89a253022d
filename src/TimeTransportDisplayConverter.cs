using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Temps de transport « HH:mm:ss » affiché « HH:mm », « - » quand il n'y en a pas.
    public class TimeTransportDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keeps the first five characters, so "01:30:00" becomes "01:30". Shorter strings and
            // non-strings give "-".
            return value is string time && time.Length >= 5 ? time.Substring(0, 5) : "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
