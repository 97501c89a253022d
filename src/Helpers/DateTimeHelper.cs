/*
 * Static conversions between the app's time forms: DateTime values, seconds since midnight,
 * decimal or double hours, colon-separated time strings, TimeSpans, integer yyyyMMdd date keys and
 * six-digit HHmmss time keys, plus week-start and rounding helpers. Some methods chain others.
 * ConvertTimeAltKeyToTimeSpan formats a key to a string and reparses it, and
 * GetFirstDateOfWeekFromDateKey parses a key before shifting it to the week start. No method keeps
 * state. The parsing methods throw on malformed input instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Pelberia.Mobile.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Counts seconds since midnight from the time-of-day part only, so the date is ignored.
        /// For example, 01:02:05 gives 3725, and null input returns null.
        /// </summary>
        public static int? ConvertDateTimeToSeconds(DateTime? dateTime)
        {
            if (dateTime.HasValue)
            {
                return (dateTime.Value.Hour * 60 * 60) + (dateTime.Value.Minute * 60) + dateTime.Value.Second;
            }

            return null;
        }

        public static string ConvertDecimalToString(this decimal time)
        {
            return ConvertDoubleToString((double)time);
        }

        public static string ConvertDoubleToString(this double time)
        {
            // The sign is taken once from the whole value, and minutes come from the absolute
            // fraction: 7.5 gives "07:30" and -1.25 gives "-01:15".
            return
                (time < 0 ? "-" : "") +
                ((int)Math.Abs(time)).ToString().PadLeft(2, '0') + ":" +
                ((int)Math.Round(Math.Abs(time % 1) * 60)).ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
        }

        public static DateTime ConvertFromDateKey(this int dateKey)
        {
            // Needs an eight-digit yyyyMMdd key and parses it with the current culture. A key that
            // is not a valid date throws FormatException.
            return DateTime.ParseExact(dateKey.ToString(), "yyyyMMdd", null);
        }

        /// <summary>
        /// Hours are not capped at 24. Tracing 3725: hours 1, minutes floor(125/60) = 2, seconds
        /// 3725 - 3600 - 120 = 5, giving "01:02:05", or "1:02:05" without hour padding.
        /// </summary>
        public static string ConvertSecondsToString(int seconds, bool withHourPadding = true, bool withSeconds = true)
        {
            var hours = (int)Math.Floor((double)seconds / 60 / 60);
            int newSeconds = hours * 60 * 60;

            var minutes = (int)Math.Floor((seconds - newSeconds) / (double)60);

            seconds = seconds - newSeconds - (minutes * 60);

            return (withHourPadding ? hours.ToString().PadLeft(2, '0') : hours.ToString()) + ":" + minutes.ToString().PadLeft(2, '0') + (withSeconds ? ":" + seconds.ToString().PadLeft(2, '0') : string.Empty);
        }

        public static int ConvertStringToMinutes(this string time)
        {
            // Only the first two colon-separated parts are read, so "02:15" and "02:15:30" both
            // give 135. A string with no colon throws IndexOutOfRangeException.
            var timeSplitted = time.Split(':');
            return int.Parse(timeSplitted[0]) * 60 + int.Parse(timeSplitted[1]);
        }

        public static TimeSpan ConvertStringToTimeSpan(string time)
        {
            var timeSplitted = time.Split(':');
            // The seconds part is optional: "07:30" and "07:30:00" give the same TimeSpan.
            return new TimeSpan(int.Parse(timeSplitted[0]), int.Parse(timeSplitted[1]), timeSplitted.Length == 3 ? int.Parse(timeSplitted[2]) : 0);
        }

        public static string ConvertTimeAltKeyToString(int timeAltKey, bool withSeconds = false)
        {
            // Left-padding to six digits restores a leading zero for morning keys: 73000 becomes
            // "073000".
            string time = timeAltKey.ToString().PadLeft(6, '0');

            // The colon at index 4 goes in first so that index 2 still points into the original
            // digits: "0730:00" then becomes "07:30:00".
            time = time.Insert(4, ":");
            time = time.Insert(2, ":");

            if (!withSeconds)
            {
                // Keeps "HH:mm", the first five characters.
                time = time.Remove(5);
            }

            return time;
        }

        public static TimeSpan ConvertTimeAltKeyToTimeSpan(this int timeAltKey)
        {
            // Uses the default withSeconds = false, so the seconds are dropped: 73015 becomes 7 h
            // 30 min 0 s.
            return ConvertStringToTimeSpan(ConvertTimeAltKeyToString(timeAltKey));
        }

        public static string ConvertTimeSpanToString(TimeSpan timeSpan)
        {
            // Whole days fold into the hour count because TotalHours is floored: 1 day 2 h 30 min
            // gives "26:30".
            return Math.Floor(timeSpan.TotalHours).ToString().PadLeft(2, '0') + ":" + timeSpan.Minutes.ToString().PadLeft(2, '0');
        }

        public static decimal ConvertTimeStringToDecimal(string time)
        {
            var timeSplitted = time.Split(':');
            // Adding decimal.Zero turns the minute division into decimal division rather than
            // integer division: "07:45" gives 7 + 45/60 = 7.75.
            return int.Parse(timeSplitted[0]) + decimal.Zero + ((int.Parse(timeSplitted[1]) + decimal.Zero) / 60);
        }

        public static int ConvertTimeStringToTimeAltKey(this string time)
        {
            // Padding happens on the right, so the hours must be zero-padded. "07:30" gives 73000,
            // but "7:30" would give 730000.
            return int.Parse(time.Replace(":", "").PadRight(6, '0'));
        }

        public static int ConvertToDateKey(this DateTime date)
        {
            return int.Parse(date.ToString("yyyyMMdd"));
        }

        public static DateTime ConvertUtcToEastern(DateTime utcDate)
        {
            // FindSystemTimeZoneById throws TimeZoneNotFoundException if the platform does not
            // know this IANA id. ConvertTimeFromUtc throws ArgumentException for input whose Kind
            // is Local.
            var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            return TimeZoneInfo.ConvertTimeFromUtc(utcDate, timeZoneInfo);
        }

        public static string DecimalToTimeString(decimal? value)
        {
            int sixty = 60;

            if (value.HasValue)
            {
                int intPart = (int)Math.Floor(value.Value);
                // The cast truncates toward zero, so 7.75 gives intPart 7 and fracPart 45, which
                // formats as "07:45".
                int fracPart = (int)((value - intPart) * sixty);

                return intPart.ToString().PadLeft(2, '0') + ":" + fracPart.ToString().PadLeft(2, '0');
            }
            else
            {
                return "00:00";
            }
        }

        public static DateTime GetFirstDateOfWeekFromDate(this DateTime date)
        {
            // DayOfWeek counts from Sunday = 0, so the result is the Sunday of the same week, and
            // the time of day is kept.
            return date.AddDays(-(int)date.DayOfWeek);
        }

        public static DateTime GetFirstDateOfWeekFromDateKey(int dateKey)
        {
            var date = ConvertFromDateKey(dateKey);
            return GetFirstDateOfWeekFromDate(date);
        }

        public static DateTime GetNextWeekday(DateTime start, DayOfWeek day)
        {
            // Adding 7 keeps the difference non-negative before the modulo. Going from Friday (5)
            // to Monday (1) gives (1 - 5 + 7) % 7 = 3, and the same weekday gives 0, which returns
            // start itself.
            int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;
            return start.AddDays(daysToAdd);
        }

        public static double RoundTimeTo15minutes(this double time)
        {
            double hours = Math.Floor(time);

            // The hour fraction is scaled by 100 and checked against cutoffs. 7.3 gives a diff of
            // about 30, which lands in the .25 band and returns 7.25. Anything above 92 rolls over
            // to the next whole hour.
            double diff = (time - hours) * 100;

            double min;

            if (diff >= 0 && diff <= 12)
            {
                min = 0;
            }
            else if (diff > 12 && diff <= 37)
            {
                min = .25;
            }
            else if (diff > 37 && diff <= 62)
            {
                min = .5;
            }
            else if (diff > 62 && diff <= 92)
            {
                min = .75;
            }
            else
            {
                min = 1;
            }

            return hours + min;
        }

        public static DateTime StartOfWeek(DateTime dateTime, DayOfWeek startOfWeek)
        {
            // Counts back from the chosen first day and drops the time. A Wednesday with a Monday
            // start gives (7 + 2) % 7 = 2 days back, at midnight.
            int diff = (7 + (dateTime.DayOfWeek - startOfWeek)) % 7;
            return dateTime.AddDays(-1 * diff).Date;
        }
    }
}
