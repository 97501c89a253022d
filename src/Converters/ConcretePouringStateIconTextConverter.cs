/*
 * Maps a concrete pouring state to its icon-font glyph, and the state arrives as a number rather
 * than as the enum. Converting back throws.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class ConcretePouringStateIconTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed as int, and each case casts the enum member to int so the two
            // can be compared.
            var enRes = (int)value;

            switch (enRes)
            {
                case (int)ConcretePouringStateEnum.NotSubmit:
                    {
                        return "\ue90a";
                    }
                case (int)ConcretePouringStateEnum.Submitted:
                    {
                        return "\ue90b";
                    }
                case (int)ConcretePouringStateEnum.Accepted:
                    {
                        return "\ue909";
                    }
                // Any state other than the three listed gives empty text, so no glyph is drawn.
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
