/*
 * Aligns a comment to the end of its row when the bound flag is true and to the start otherwise; a
 * value that is not a bool counts as false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class CommentHorizontalOptionsConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            bool isMine = false;
            if (value is bool)
            {
                isMine = (bool)value;
            }
            return isMine ? LayoutOptions.End : LayoutOptions.Start;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
