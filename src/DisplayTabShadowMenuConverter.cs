/*
 * Gives the selected tab a visible shadow. Each call builds a new shadow with blur radius 4 at
 * opacity 0. The opacity rises to 0.4 only when the bound integer equals the integer in the string
 * parameter, which is the same index match used for tab colors.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile
{
    public class DisplayTabShadowMenuConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ShadowMarkupExtension shadow = new ShadowMarkupExtension();
            shadow.Opacity = 0;
            shadow.BlurRadius = 4;
            if (value is int)
            {
                int x = (int)value;
                string? p = parameter as string;
                if (p != null && x == int.Parse(p))
                {
                    shadow.Opacity = 0.4f;
                }
            }
            return shadow;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
