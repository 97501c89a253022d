/*
 * Embeds an AvailabilitySaturdayModel's Available value into a fixed status message, and inverts a
 * bool when converting back.
 */
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class StatusAvailabilitySaturdayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast lets null through, and null produces an empty string.
            AvailabilitySaturdayModel dtValue = (AvailabilitySaturdayModel)value;

            if (dtValue == null)
            {
                return string.Empty;
            }

            return string.Format("[Votre dernière réponse est « {0} »", dtValue.Available);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the negation of the bound value, which must be a boxed bool, e.g. true gives
            // false.
            return !(bool)value;
        }
    }
}
