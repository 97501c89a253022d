using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Texte d'un chantier de la liste: blanc quand la réponse (ouvert ou non) est donnée.
    public class OpenSiteListTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any bool means answered; otherwise the LabelItemColor resource is used, and it must
            // exist.
            return value is bool ? Color.White : Application.Current.Resources["LabelItemColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
