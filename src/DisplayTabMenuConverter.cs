/*
 * Highlights the selected tab. The bound integer is the current tab index, and the string
 * parameter is this tab's own index. A match returns the PelberiaColor resource as hex, and any
 * other case returns LabelViewCountColor. For example, value 2 with parameter "2" is highlighted,
 * but value 2 with "0" is not.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile
{
    public class DisplayTabMenuConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string resourceColor = "LabelViewCountColor";
            if (value is int)
            {
                int x = (int)value;
                string? p = parameter as string;
                if (p != null && x == int.Parse(p))
                {
                    resourceColor = "PelberiaColor";
                }
            }
            return ((Color)Application.Current.Resources[resourceColor]).ToHex();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
