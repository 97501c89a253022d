using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Oui/Non traduit pour un booléen; vide quand la réponse n'est pas donnée.
    public class YesNoBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool, null included, gives an empty string.
            return value is bool answer ? (answer ? Properties.Resources.Yes : Properties.Resources.No) : string.Empty;
        }

        /// <summary>
        /// Only one-way bindings can use this converter; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
