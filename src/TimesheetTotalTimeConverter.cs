/*
 * Parses each week's Total string to a TimeSpan, adds them up, and formats the sum back through
 * DateTimeHelper. Anything other than a List<TimesheetWeekModel> yields "00:00", and an empty list
 * yields the formatted zero duration.
 */
using Pelberia.Mobile.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class TimesheetTotalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = value as List<TimesheetWeekModel>;

            if (list == null) return "00:00";

            var total = new TimeSpan(0);

            list.ForEach(x => total+= DateTimeHelper.ConvertStringToTimeSpan(x.Total));

            return DateTimeHelper.ConvertTimeSpanToString(total);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
