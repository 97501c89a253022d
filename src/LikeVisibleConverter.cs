using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    // Paramètre "1" : visible si le fil n'est pas aimé (cœur vide) ; "0" : visible s'il l'est (cœur plein).
    public class LikeVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-bool counts as not liked; any parameter other than "0" behaves like "1".
            return (value is bool liked && liked) == (parameter?.ToString() == "0");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
