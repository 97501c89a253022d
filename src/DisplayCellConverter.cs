/*
 * Picks the phone number to show for a User, preferring the professional cell phone and falling
 * back to the personal one; non-User values give an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DisplayCellConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var user = value as User;

            if (user == null)
            {
                return string.Empty;
            }

            // An empty professional number counts as missing, and the fallback CellPhone is
            // returned unchanged even when it is empty.
            if (!string.IsNullOrEmpty(user.ProfessionalCellPhone))
            {
                return user.ProfessionalCellPhone;
            }

            return user.CellPhone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
