using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Vrai si la valeur (nombre ou texte numérique, ex. un badge) est plus grande que zéro.
    public class GreaterThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, unparseable text, zero and negatives give false; text is parsed with invariant
            // culture, so "2.5" counts.
            return value != null && decimal.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal number) && number > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
