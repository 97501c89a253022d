/*
 * Styles a calendar day cell from bound values. One converter picks a glyph from a DayModel's data
 * flags. The others turn a boolean flag into a background hex color, a foreground hex color, a
 * corner radius or a border, treating any non-bool value as false. Colors are read from the
 * application's resource dictionary by key on every conversion.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Pelberia.Mobile;
using Pelberia.Mobile.Helpers;
using Xamarin.Forms.PancakeView;

namespace Pelberia.Mobile
{
    public class CalendarAlertConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A value that is not a DayModel gets no glyph.
            if (value is not DayModel m)
            {
                return string.Empty;
            }
            // HasDataNotView is tested first, so a day with both flags set gets the first glyph
            // rather than the second.
            if (m.HasDataNotView)
            {
                return "\uF764";
            } else
            {
                if (m.HasData)
                {
                    return "\uF765";
                } else
                {
                    return string.Empty;
                }

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class CalendarBackgroundColorConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            bool isNotView = false;
            if (value is bool)
            {
                isNotView = (bool)value;
            }
            // True selects the page background resource and false the brand color; either way a
            // hex string is returned, not a Color.
            return ((Color)Application.Current.Resources[isNotView ? "BackgroundPageColor" : "PelberiaColor"]).ToHex();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class CalendarColorConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            Color pelberiaColor = (Color)Application.Current.Resources["PelberiaColor"];
            // The string parameter "text" switches the converter to its text role, which inverts
            // the color pair.
            bool model = parameter !=null && parameter.ToString() == "text";
            bool isNotView = false;
            if (value is bool)
            {
                isNotView = (bool)value;
            }
            // Worked cases: flag true with "text" gives the brand color and without it gives
            // white; flag false reverses both, so a text and a background bound to the same flag
            // never get the same color.
            return isNotView ? model ? pelberiaColor.ToHex() : Color.White.ToHex() : model ? Color.White.ToHex() : pelberiaColor.ToHex();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class CalendarCornerRadiusConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            bool isNotView = false;
            if (value is bool)
            {
                isNotView = (bool)value;
            }
            // False rounds only the two top corners, by 30 each; true gives square corners.
            return isNotView ? new CornerRadius(0,0,0,0) : new CornerRadius(30, 30, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class CalendarHolidayColorConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
	        // A new white Border is built on each call; its thickness stays 0 unless the flag is
	        // true, which sets it to 1.
	        Border border = new Border();
            border.Color = Color.White;
            border.Thickness = 0;
            bool isNotView = false;
            if (value is bool)
            {
                isNotView = (bool)value;
            }
            if (isNotView)
            {
                border.Thickness = 1;
            }
            return border;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
