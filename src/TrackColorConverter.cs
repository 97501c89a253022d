/*
 * Maps each of five categories to a track hex colour string. Other values get Color.LightGray as a
 * Color object rather than a string. The value must be non-null for the enum cast, and ConvertBack
 * is unsupported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class TrackColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((CategoryEnum)value)
            {
                case CategoryEnum.HealthSecurity:
                    return "#577807";
                case CategoryEnum.Quality:
                    return "#A32804";
                case CategoryEnum.Partenership:
                    return "#0B6677";
                case CategoryEnum.TeamSpirit:
                    return "#90001C";
                case CategoryEnum.Efficient:
                    return "#00253F"; 
                default:
                    return Color.LightGray;
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
