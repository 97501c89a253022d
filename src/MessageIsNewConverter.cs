using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Vrai si le message n'a pas encore été lu (ReadOn vide).
    public class MessageIsNewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value, of any type, marks the message as read.
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
