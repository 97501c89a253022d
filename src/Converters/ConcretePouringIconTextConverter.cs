/*
 * Maps a concrete pouring orientation to the icon-font character drawn for it, with one glyph code
 * for each of the three orientations. Converting back throws.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class ConcretePouringIconTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enRes = (ConcretePouringOrientationEnum)value;

            // HorizontalVertical and any value outside the enum share one glyph, so an unexpected
            // orientation still draws an icon instead of empty text.
            switch (enRes)
            {
                case ConcretePouringOrientationEnum.Vertical:
                    {
                        return "\ue90c";
                    }
                case ConcretePouringOrientationEnum.Horizontal:
                    {
                        return "\ue906";
                    }
                case ConcretePouringOrientationEnum.HorizontalVertical:
                    {
                        return "\ue900";
                    }
                default:
                    {
                        return "\ue900";
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
