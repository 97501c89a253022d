/*
 * Converters for an hours-approval list. Two of them format an approval time and choose a color
 * depending on whether a decimal equals -1. Three apply the same warning rule to a
 * HoursWorkedApprobationModel: more than 8 worked hours, or LastTimeHasAbsence set while IsAbsence
 * is not. From that rule they drive a highlight color, a warning text and a visibility flag, so a
 * change to the rule must be repeated in all three to keep them in agreement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Pelberia.Mobile;
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile
{
    public class ApprobationTimeDisplayConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Null, non-string or empty values show a dash.
            if (value == null || (value is string str) == false || string.IsNullOrEmpty(str))
            {
                return "-";
            }
            // Only the first two colon-separated parts are kept, so "08:30:00" becomes "08:30";
            // text with no colon is shown prefixed with ERROR.
            string[] items = str.Split(':');
            if (items.Length < 2)
            {
                return "ERROR - " + str;
            }
            return items[0] + ":" + items[1];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class ApprobationTimeWorkedColorConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            string resourceColor = "PelberiaColor";
            if (value is decimal d)
            {
                // Any decimal other than -1 switches to LabelItemColor; -1 and non-decimal values
                // keep the brand color.
                if (d != -1)
                {
                    resourceColor = "LabelItemColor";
                }
            }
            return ((Color)Application.Current.Resources[resourceColor]).ToHex();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class SOLVAFENRulesBackgroundColorConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not HoursWorkedApprobationModel m)
            {
                return ((Color)Application.Current.Resources["BackgroundItemColor"]).ToHex();
            }
            // Because && binds tighter than ||, the row is highlighted when worked time exceeds 8,
            // or when LastTimeHasAbsence is true and IsAbsence is false; for example, 9 hours
            // highlights and exactly 8 does not.
            return (m.WorkedTime != null && m.WorkedTime.Value > 8 || m.LastTimeHasAbsence && !m.IsAbsence) ?
                "#FF9AB3" : ((Color)Application.Current.Resources["BackgroundItemColor"]).ToHex();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class SOLVAFENRulesLabelConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not HoursWorkedApprobationModel m)
            {
                return string.Empty;
            }
            // Each rule that holds adds its own localized line, so both messages can appear
            // together under one heading.
            List<string> lst = [];
            if (m.WorkedTime != null)
            {
                if (m.WorkedTime.Value > 8)
                {
                    lst.Add(Properties.Resources.MoreThan8WorkingHours);
                }
            }
            if (m.LastTimeHasAbsence && !m.IsAbsence)
            {
                lst.Add(Properties.Resources.RecentAbsence);
            }
            // With no rule matched the label is empty; otherwise the upper-cased Warning heading
            // and each message go on separate lines.
            return lst.Count > 0 ?
                $"** {Properties.Resources.Warning.ToUpper()} **" + Environment.NewLine +
                string.Join(Environment.NewLine, lst) :
                string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class SOLVAFENRulesVisibleConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is not HoursWorkedApprobationModel m)
            {
                return false;
            }
            // This is the same condition as the background color, so the warning is visible
            // exactly when the row is highlighted, and a non-model value is neither highlighted
            // nor shown.
            return m.WorkedTime != null && m.WorkedTime.Value > 8 || m.LastTimeHasAbsence && !m.IsAbsence;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
