/*
 * Looks up a localized title in the app's resource strings, using a key built from the type's
 * numeric value. For example, value 3 gives the key NotificationCenterEnum3, read in
 * Resources.Culture. ResourceManager returns null for a missing key.
 */
using System;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class NotificationCenterTitleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Resources.ResourceManager.GetString("NotificationCenterEnum" + ((int)value).ToString(),
                                                       Resources.Culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
