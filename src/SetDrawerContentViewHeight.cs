/*
 * Turns an item count into a drawer content height at 55 units per item, e.g. 4 items give 220.
 */
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class SetDrawerContentViewHeight : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int nbrItem;

            if (value is int intValue)
            {
                nbrItem = (int)value;
            }
            else
            {
                // A non-int value, including null, yields height 0 rather than failing the
                // binding.
                return 0;
            }
            return 55 * nbrItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
