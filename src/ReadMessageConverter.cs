/*
 * Builds the text shown for a read message. A message tied to a project date gets a header with
 * the project number, date and time before its body. Others show the body alone, and a
 * non-ReadMessageModel value gives an empty string.
 */
using System;
using System.Globalization;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class ReadMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var message = value as ReadMessageModel;

            if (message == null)
            {
                return string.Empty;
            }

            var fullMessage = message.Message;

            if (message.ProjectDate.HasValue)
            {
                // Header lines, then a blank line, then the body. The time passes through
                // DisplayTimeHelper.WithoutSeconds, and a missing time leaves its label with
                // nothing after it.
                fullMessage = Resources.ProjectNumberLabel + message.ProjectNumber + Environment.NewLine +
                                   Resources.ProjectDateLabel + message.ProjectDate.Value.ToString("yyy-MM-dd") + Environment.NewLine +
                                   Resources.ProjectTimeLabel + (string.IsNullOrEmpty(message.ProjectTime) ? string.Empty : DisplayTimeHelper.WithoutSeconds(message.ProjectTime)) + Environment.NewLine +
                                   Environment.NewLine +
                                   message.Message;
            }

            return fullMessage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
