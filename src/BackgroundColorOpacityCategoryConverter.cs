/*
 * Maps each of five categories to a second set of hex colour strings and returns "#FFF" for any
 * other value. The value is cast straight to CategoryEnum, so a null value throws. ConvertBack is
 * unsupported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class BackgroundColorOpacityCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((CategoryEnum)value)
            {
                case CategoryEnum.HealthSecurity:
                    return "#EAFFB7";
                case CategoryEnum.Quality:
                    return "#FFD2C6";
                case CategoryEnum.Partenership:
                    return "#CEF8FF";
                case CategoryEnum.TeamSpirit:
                    return "#FFECF0";
                case CategoryEnum.Efficient:
                    return "#A4D9FF";
                default:
                    return "#FFF";
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
