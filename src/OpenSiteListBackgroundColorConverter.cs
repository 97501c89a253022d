using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Fond d'un chantier de la liste: couleur Pelberia quand la réponse (ouvert ou non) est donnée.
    public class OpenSiteListBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any bool, true or false, means answered; null keeps the default. Both keys must
            // exist in the application resources.
            return Application.Current.Resources[value is bool ? "PelberiaColor" : "BackgroundItemColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
