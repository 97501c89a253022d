/*
 * Formats dates, HTML and time strings for display. DisplayDateConverter reads a "format" or
 * "format|local" parameter, optionally converts from UTC, and formats with Resources.Culture
 * rather than the binding culture. DisplayDateFromKeyConverter parses a date key and hands the
 * result to DisplayDateConverter. The remaining converters wrap HTML through HtmlHelper, build a
 * message-box date line and trim seconds from a time string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile
{
    public class DisplayDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime val;
            if (value is DateTime)
            {
                val = (DateTime)value;
            } else
            {
                return String.Empty;
            }
            // Part 0 is the format pattern; an optional second part equal to "local", in any
            // letter case, adds the UTC-to-local step. With no pipe, parts[0] is the whole
            // parameter.
            string[]parts = (parameter as string).Split('|');
            if (parts.Length == 2 && parts[1].Equals("local", StringComparison.InvariantCultureIgnoreCase))
            {
                val = UtcHelper.FromUtc(val);
            }
            return val.ToString(parts[0], Resources.Culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class DisplayDateFromKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The key must be eight digits in year, month, day order; it is parsed exactly to
            // midnight of that day, then formatted like any other date with the same parameter.
            DateTime val = DateTime.ParseExact(value.ToString(), "yyyyMMdd", null);
            DisplayDateConverter converter = new DisplayDateConverter();
            return converter.Convert(val, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class DisplayHtmlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string val = value?.ToString();
            if (string.IsNullOrEmpty(val))
            {
                return String.Empty;
            }
            // Null or empty input has already returned an empty string, so CompleteHtml only
            // receives non-empty text, together with the value 14.
            return HtmlHelper.CompleteHtml(val, 14);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class DisplayMessageBoxDateConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            DateTime val = (DateTime)value;
            // The value is shifted from UTC first. The weekday abbreviation and short time follow
            // Resources.Culture, while the date part always uses the fixed year-month-day pattern.
            val = UtcHelper.FromUtc(val);
            return string.Format(
                "{0} {1:yyyy-MM-dd} {2}", val.ToString("ddd", Resources.Culture), val, val.ToString("t", Resources.Culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class DisplayProjectTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string val = value?.ToString();
            if (string.IsNullOrEmpty(val))
            {
                return String.Empty;
            }
            // Null or empty text has already returned an empty string; anything else goes through
            // DisplayTimeHelper.WithoutSeconds.
            return DisplayTimeHelper.WithoutSeconds(val);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
