/*
 * Builds an image resource name for a category from three parts: a number, a Round or Text style,
 * and a Fr or En suffix. The converter parameter picks the variant, and the suffix is Fr when the
 * user language starts with "fr".
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class AxeImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter of "all" returns a single all-categories name carrying only the language
            // suffix, and the bound value is ignored.
            var isAllAxes = parameter != null && parameter.ToString().Equals("all");

            if (isAllAxes)
            {
                return "AxeAll" + (App.GlobalOptions.UserLanguage.StartsWith("fr") ? "Fr" : "En");
            }

            var isRound = parameter != null && parameter.ToString().Equals("round");


            var lang = string.Empty;

            // Categories other than the five listed keep 0, which gives names such as Axe00Text
            // plus a suffix.
            var imageRef = 0;

            switch ((CategoryEnum)value)
            {
                case CategoryEnum.HealthSecurity:
                    imageRef = 1;
                    break;
                case CategoryEnum.Quality:
                    imageRef = 2;
                    break;
                case CategoryEnum.Partenership:
                    imageRef = 3;
                    break;
                case CategoryEnum.TeamSpirit:
                    imageRef = 4;
                    break;
                case CategoryEnum.Efficient:
                    imageRef = 5;
                    break;
                default:
                    break;
            }

            // Round images get a language suffix only for HealthSecurity. With "round",
            // HealthSecurity in French gives Axe01RoundFr and Quality gives Axe02Round. With no
            // parameter, Quality gives Axe02TextEn.
            if (!isRound || (isRound && (CategoryEnum)value == CategoryEnum.HealthSecurity))
            {
                lang = App.GlobalOptions.UserLanguage.StartsWith("fr") ? "Fr" : "En";
            }


            return "Axe0" + imageRef + (isRound ? "Round" : "Text") + lang;

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
