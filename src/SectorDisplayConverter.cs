/*
 * Shows a sector name, substituting the localized WithoutSector text when the value is null, empty
 * or not a string.
 */
using System;
using System.Globalization;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class SectorDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sector = value as string;

            if (sector == null || string.IsNullOrEmpty(sector))
            {
                return Resources.WithoutSector;
            }

            // A whitespace-only sector isn't empty, so it is shown as is.
            return sector;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
