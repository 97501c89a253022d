/*
 * Value converter that maps a selection flag to a background colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Fond d'une valeur d'échelle : couleur de l'application si choisie, blanc sinon.
    public class BackgroundColorSelectedScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a bool that is true gets the PelberiaColor resource; false, null or a non-bool
            // value gives white.
            return value is bool selected && selected ? Application.Current.Resources["PelberiaColor"] : Color.White;
        }

        /// <summary>
        /// One-way only: converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
