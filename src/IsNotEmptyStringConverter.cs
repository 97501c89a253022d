/*
 * Binding converter that tells whether a value is a non-empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Vrai si le texte n'est pas vide.
    public class IsNotEmptyStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only actual strings can pass. A non-string such as an int becomes null through the
            // as cast and gives false, as do null and "". Whitespace-only text gives true.
            return !string.IsNullOrEmpty(value as string);
        }

        /// <summary>
        /// The converter is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
