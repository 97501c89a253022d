/*
 * Turns two boolean bindings into a background colour hex string: a missing or false first value
 * gives transparent, and a true one lets the second value pick one of two fixed colours.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Pelberia.Mobile
{
    public class ResponseBackgroundColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values[0] == null)
            {
                return Color.Transparent.ToHex();
            }
            if (!(bool)values[0])
            {
                return Color.Transparent.ToHex();
            }
            else
            {
                // The second value is read only when the first is true, and it must then be a
                // boxed bool for the cast.
                if(!(bool)values[1])
                {
                    return "#FCDEE2";
                }
                else
                {
                    return "#D1E7C0";
                
                }
            }

        }
        /// <summary>
        /// The conversion is one-way; converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
