/*
 * Shows a VersionModel's version text and appends the beta marker directly after it, with no
 * separator, when its status is Beta; null or any other type shows an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DisplayVersionModelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VersionModel vModel = value as VersionModel;
            if (vModel == null) return String.Empty;
            return vModel.Version + (vModel.Status == VersionStatusEnum.Beta ? "** BETA **" : "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
