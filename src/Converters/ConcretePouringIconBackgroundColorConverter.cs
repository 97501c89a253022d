/*
 * Binding converter that gives the concrete pouring icon its background color from an orientation
 * value: white for Vertical and black for every other value. Converting back throws, so only
 * one-way bindings can use it.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class ConcretePouringIconBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws on this unboxing cast.
            var enRes = (ConcretePouringOrientationEnum)value;
            if (enRes == ConcretePouringOrientationEnum.Vertical)
            {
                return Color.White;
            }
            return Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
