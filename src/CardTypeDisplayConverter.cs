/*
 * Maps a CardTypeEnum value to its localized display name from the resource file. Any other value,
 * including null, gives an empty string.
 */
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class CardTypeDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CardTypeEnum cardType;

            if (value is CardTypeEnum ctValue)
            {
                cardType = ctValue;
            }
            else
            {
                return string.Empty;
            }

            // The key is built from the enum's numeric value, so a member worth 2 reads
            // CardTypeEnum2; the lookup uses Resources.Culture rather than the culture argument.
            return Resources.ResourceManager.GetString($"CardTypeEnum{(int)cardType}", Resources.Culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
