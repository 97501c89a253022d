/*
 * Foreground counterpart of the background color converter: Vertical gives black and every other
 * value gives white, so the icon and its background swap colors together. One-way only, because
 * converting back throws.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class ConcretePouringIconColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enRes = (ConcretePouringOrientationEnum)value;
            if (enRes == ConcretePouringOrientationEnum.Vertical)
            { 
                return Color.Black;
            }
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
