/*
 * Builds a PancakeView Border for the icon from an orientation value. Vertical gets a black border
 * of thickness 1, and any other orientation gets thickness 0, so no outline shows. Each call
 * creates a new Border object, and converting back throws.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile.Converters
{
    public class ConcretePouringIconBorderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var border = new Border();
            border.Thickness = 1;
            var enRes = (ConcretePouringOrientationEnum)value;
            if (enRes == ConcretePouringOrientationEnum.Vertical)
            {
                border.Thickness = 1;
                border.Color = Color.Black;
            }
            else
            {
                border.Thickness = 0;
            }
            return border;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
