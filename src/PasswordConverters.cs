/*
 * Turns a password into a localized strength label by looking up a resource named PasswordStrength
 * followed by the numeric strength level.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class PasswordStrengthTextConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Non-string or empty input gets an empty label without computing a strength.
            if (value is not string pwd || string.IsNullOrEmpty(pwd) == true)
            {
                return string.Empty;
            }
            PasswordCheck.PasswordStrength lvl = PasswordCheck.GetPasswordStrength(pwd);
            // The key uses the enum's integer value, so a level with value 2 reads
            // PasswordStrength2. A level with no matching entry gets null from
            // ResourceManager.GetString.
            return Properties.Resources.ResourceManager.GetString("PasswordStrength" + ((int)lvl).ToString(), Properties.Resources.Culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
