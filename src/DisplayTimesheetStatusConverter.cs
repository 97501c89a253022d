/*
 * Picks the localized caption for a timesheet approval status.
 */
using Pelberia.Mobile.Properties;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class DisplayTimesheetStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ApprobationStatusEnum)
            {
                var statutTimesheet = (ApprobationStatusEnum)value;

                // InProgress shows no caption and NotApproved shows the in-approval text. Every
                // other status falls through to the approved text.
                if (statutTimesheet == ApprobationStatusEnum.InProgress) return string.Empty;

                if (statutTimesheet == ApprobationStatusEnum.NotApproved) return Resources.TimesheetInApproval;

                return Resources.TimesshetApproved;
            }

            // Null and any value that is not an ApprobationStatusEnum also show nothing.
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
