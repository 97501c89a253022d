/*
 * Colors one segment of a password-strength bar. The binding supplies the password, and the
 * converter parameter supplies the segment number from 1 to 5. The level from
 * PasswordCheck.GetPasswordStrength decides how many segments light up and in which color.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class BackgroundColorPasswordConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Non-string or empty input, a parameter that is not an integer, or a segment outside
            // 1..5 leaves the segment uncolored.
            if (value is not string pwd || string.IsNullOrEmpty(pwd) == true || int.TryParse(parameter.ToString(), out int step) == false
                || step < 1 || step > 5)
            {
                return Color.Transparent;
            }
            PasswordCheck.PasswordStrength lvl = PasswordCheck.GetPasswordStrength(pwd);
            // Each level lights segments 1 through its own rank and leaves the rest transparent;
            // for Medium, segments 1 to 3 turn yellow and segments 4 and 5 stay clear.
            switch (lvl)
            {
                case PasswordCheck.PasswordStrength.VeryWeak:
                    return step == 1 ? Color.Red : Color.Transparent;
                case PasswordCheck.PasswordStrength.Weak:
                    return step == 1 || step == 2 ? Color.DarkOrange : Color.Transparent;
                case PasswordCheck.PasswordStrength.Medium:
                    return step == 1 || step == 2 || step == 3 ? Color.Yellow : Color.Transparent;
                case PasswordCheck.PasswordStrength.Strong:
                    return step == 1 || step == 2 || step == 3 || step == 4 ? Color.LawnGreen : Color.Transparent;
                // The step was already checked to lie within 1..5, so VeryStrong fills every
                // segment without testing it.
                case PasswordCheck.PasswordStrength.VeryStrong:
                    return Color.Green;
                default:
                    break;
            }
            // Reached only by a strength value that matches none of the five named cases.
            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
