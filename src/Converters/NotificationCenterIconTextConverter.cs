/*
 * Maps each notification type to the icon-font character shown for it in the notification center.
 * It handles the same set of types as the style converter, which picks the resource these
 * characters are shown with. Converting back throws.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile.Converters
{
    public class NotificationCenterIconTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enRes = (NotificationCenterEnum)value;
            switch (enRes)
            {
                case NotificationCenterEnum.NewsFeed:
                    {
                        return "\uf1ea";
                    }

                case NotificationCenterEnum.Event:
                    {
                        return "\uf133";
                    }
                // The three comment types share a single glyph.
                case NotificationCenterEnum.CommentContent:
                case NotificationCenterEnum.CommentNewsFeed:
                case NotificationCenterEnum.CommentAnniversary:
                    {
                        return "\uf086";
                    }
                case NotificationCenterEnum.Survey:
                    {
                        return "\uf279";
                    }
                case NotificationCenterEnum.Message:
                    {
                        return "\uf0e0";
                    }
                case NotificationCenterEnum.Content:
                    {
                        return "\uf567";
                    }
                case NotificationCenterEnum.Paystub:
                    {
                        return "\uf1c1";
                    }
                // This case returns a literal character rather than an escape code. Its type falls
                // in the same style group as Survey and Content.
                case NotificationCenterEnum.NewAssignation:
                    {
                        return "肋";
                    }
                case NotificationCenterEnum.AvailabilitySaturday:
                    {
                        return "\uf073";
                    }
                // Unknown types produce empty text, so no icon is drawn.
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
