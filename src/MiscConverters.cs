/*
 * Turns a boolean into text decorations: true gives an underline, while false or any non-bool
 * value gives none.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class TextUnderlineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isUnderline = false;
            if (value is bool)
            {
                isUnderline = (bool)value;
            }
            return (isUnderline ? TextDecorations.Underline : TextDecorations.None);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
