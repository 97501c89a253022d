/*
 * Maps each of five categories to the name of its image resource. The value is cast straight to
 * CategoryEnum, so a null value throws. Values outside the five fall to the default branch, and
 * ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class ImageCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((CategoryEnum)value)
            {
                case CategoryEnum.HealthSecurity:
                    return "SanteSecurite";
                case CategoryEnum.Quality:
                    return "Qualite";
                case CategoryEnum.Partenership:
                    return "Partenariat";
                case CategoryEnum.TeamSpirit:
                    return "EspritEquipe";
                case CategoryEnum.Efficient:
                    return "Efficacite";
                default:
                    return "#FFF";
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
