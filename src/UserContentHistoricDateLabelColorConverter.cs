/*
 * Picks a label text color from a binding value: only a boolean true gives the color built from
 * the hex string, while false, null or any other value gives black.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class UserContentHistoricDateLabelColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool abandonment && abandonment ? Color.FromHex("#E3173E") : Color.Black;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
