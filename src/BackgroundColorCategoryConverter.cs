/*
 * Maps each of five categories to a fixed hex background colour string and returns "#FFF" for any
 * other value. The value is cast straight to CategoryEnum, so a null value throws. Only one-way
 * binding works, because ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class BackgroundColorCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((CategoryEnum)value)
            {
                case CategoryEnum.HealthSecurity:
                    return "#97BB3E";
                case CategoryEnum.Quality:
                    return "#ED5E36";
                case CategoryEnum.Partenership:
                    return "#3590A1";
                case CategoryEnum.TeamSpirit:
                    return "#E3173E";
                case CategoryEnum.Efficient:
                    return "#00477B";
                default:
                    return "#FFF";
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
