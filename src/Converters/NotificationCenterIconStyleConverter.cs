/*
 * Chooses the application resource, looked up by key, that styles the icon for a notification
 * type. The eleven types handled here match, case for case, the types the icon text converter
 * gives glyphs to. The types are split into two groups, and each group maps to one resource key.
 * Converting back throws.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class NotificationCenterIconStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enRes = (NotificationCenterEnum)value;
            switch (enRes)
            {
                case NotificationCenterEnum.NewsFeed:
                case NotificationCenterEnum.Event:
                case NotificationCenterEnum.CommentContent:
                case NotificationCenterEnum.CommentNewsFeed:
                case NotificationCenterEnum.CommentAnniversary:
                case NotificationCenterEnum.Message:
                case NotificationCenterEnum.Paystub:
                case NotificationCenterEnum.AvailabilitySaturday:
                    {
                        // The resource is read from Application.Current on every conversion, so
                        // the key must exist in the app-level dictionary.
                        return Application.Current.Resources["FontAwesomeIconFill"];
                    }
                case NotificationCenterEnum.Survey:
                case NotificationCenterEnum.Content:
                case NotificationCenterEnum.NewAssignation:
                    {
                        return Application.Current.Resources["MaterialIcon"];
                    }
                // Any other type gets an empty string rather than a resource object.
                default:
                    {
                        return "";
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
