/*
 * Maps each of five categories to a progress hex colour string. The value is cast straight to
 * CategoryEnum, so a null value throws, and ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class ProgressColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((CategoryEnum)value)
            {
                case CategoryEnum.HealthSecurity:
                    return "#DAF39B";
                case CategoryEnum.Quality:
                    return "#FFA287";
                case CategoryEnum.Partenership:
                    return "#88CBD8";
                case CategoryEnum.TeamSpirit:
                    return "#F26B86";
                case CategoryEnum.Efficient:
                    return "#017AD0";
                default:
                    // Unmatched values return a Color object, not a string, so the binding
                    // receives a different type depending on the category.
                    return Color.LightGray;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
