/*
 * Turns a publish time into a localized relative or absolute label for message and news-feed
 * lists. Each method measures the gap between DateTime.UtcNow and the publish time, then picks the
 * first matching bucket. Times are shown through UtcHelper.FromUtc, and most formats use the
 * resource culture.
 */
using System;

namespace Pelberia.Mobile.Helpers
{
    public class DisplayDateTimeHelper
    {
        #region Methods

        /// <summary>
        /// The first branch needs both less than one hour elapsed and the same UTC calendar day; it
        /// returns only the time. The second needs under seven days and under seven calendar days;
        /// it returns the abbreviated weekday and the time. Anything else falls back to yyyy-MM-dd.
        /// </summary>
        public static string GetMessageBoxFormatted(DateTime publishDate)
        {
            var now = DateTime.UtcNow;
            publishDate = UtcHelper.ToUtc(publishDate);

            double dateTimeInterval = (now - publishDate).TotalSeconds;

            if (dateTimeInterval < 60 * 60)
            {

                if (Math.Truncate((now.Date - publishDate.Date).TotalDays) == 0)
                {
                    return UtcHelper.FromUtc(publishDate).ToString("t");
                }

            }

            if (dateTimeInterval < 60 * 60 * 24 * 7)
            {

                if (Math.Truncate((now.Date - publishDate.Date).TotalDays) < 7)
                {
                    return UtcHelper.FromUtc(publishDate).ToString("ddd", Properties.Resources.Culture) + " " + UtcHelper.FromUtc(publishDate).ToString("t", Properties.Resources.Culture);
                }

            }

            return UtcHelper.FromUtc(publishDate).ToString("yyyy-MM-dd");
        }

        public static string GetNewsFeedFormatted(DateTime publishDate)
        {
            var now = DateTime.UtcNow;
            // publishDate is compared with UtcNow without conversion, so callers must pass a UTC
            // value. A future time gives a negative gap and lands in the "now" bucket.
            double dateTimeInterval = (now - publishDate).TotalSeconds;

            if (dateTimeInterval < 60)
            {
                return Properties.Resources.TimeFromNow;
            }

            if (dateTimeInterval < 60 * 60)
            {
                // In fr-CA an "s" is appended from 120 seconds on. For example, 150 seconds
                // formats 2 and adds "s".
                return string.Format(Properties.Resources.TimeFromMinute, (Int32)(dateTimeInterval / 60)) + (dateTimeInterval < 120 ? "" : App.GlobalOptions.UserLanguage == "fr-CA" ? "s" : "");
            }

            if (dateTimeInterval < 60 * 60 * 2)
            {
                return string.Format(Properties.Resources.TimeFromHour, (Int32)(dateTimeInterval / 60 / 60));
            }

            if (dateTimeInterval < 60 * 60 * 24)
            {
                return string.Format(Properties.Resources.TimeFromHours, (Int32)(dateTimeInterval / 60 / 60));
            }

            if (dateTimeInterval < 60 * 60 * 24 * 2)
            {

                // A gap of 24 to 48 hours counts as yesterday only when it is exactly one calendar
                // day back. Otherwise it falls through to the month-day and time format.
                if (Math.Truncate((now.Date - publishDate.Date).TotalDays) == 1)
                {
                    return string.Format(Properties.Resources.TimeFromYesterday, UtcHelper.FromUtc(publishDate).ToString("t", Properties.Resources.Culture));
                }

            }


            return string.Format(Properties.Resources.TimeFromDate, UtcHelper.FromUtc(publishDate).ToString("m", Properties.Resources.Culture), UtcHelper.FromUtc(publishDate).ToString("t", Properties.Resources.Culture));




        }

        #endregion
    }
}
