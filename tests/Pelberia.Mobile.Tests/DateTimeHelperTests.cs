/*
 * Checks the date and time conversions of DateTimeHelper against fixed inputs and expected
 * outputs. It covers integer date keys, hhmmss time keys, seconds and decimal hours shown as clock
 * text, rounding to quarter hours, and the dates that start a week.
 */
using System;
using Pelberia.Mobile.Helpers;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class DateTimeHelperTests
    {
        [Fact]
        public void Date_key_round_trips()
        {
            var date = new DateTime(2026, 3, 7);
            // A date key packs the date as yyyymmdd, so 7 March 2026 gives 2026*10000 + 3*100 + 7
            // = 20260307. Converting back must give that date at midnight.
            Assert.Equal(20260307, DateTimeHelper.ConvertToDateKey(date));
            Assert.Equal(date, DateTimeHelper.ConvertFromDateKey(20260307));
        }

        [Fact]
        public void Time_alt_key_is_hhmmss()
        {
            // The alt key is hhmmss as one integer, so 70500 reads as 07:05. Seconds are shown
            // only when the second argument is true, so 70509 gives 07:05:09.
            Assert.Equal("07:05", DateTimeHelper.ConvertTimeAltKeyToString(70500));
            Assert.Equal("07:05:09", DateTimeHelper.ConvertTimeAltKeyToString(70509, true));
            Assert.Equal(73000, DateTimeHelper.ConvertTimeStringToTimeAltKey("07:30"));
        }

        [Fact]
        public void Seconds_and_decimals_format_as_hours_and_minutes()
        {
            // 3665 seconds is 1 h 1 min 5 s. With both flags false the same value gives 1:01, with
            // no seconds and no padded hour.
            Assert.Equal("01:01:05", DateTimeHelper.ConvertSecondsToString(3665));
            Assert.Equal("1:01", DateTimeHelper.ConvertSecondsToString(3665, false, false));
            // Decimal hours become minutes: 7.5 gives 07:30 and 7.2 gives 07:12. A negative value
            // keeps its sign before the padded hours.
            Assert.Equal("07:30", DateTimeHelper.DecimalToTimeString(7.5m));
            Assert.Equal("-01:30", DateTimeHelper.ConvertDoubleToString(-1.5));
            Assert.Equal("07:12", DateTimeHelper.ConvertDoubleToString(7.2));
            Assert.Equal(7.5m, DateTimeHelper.ConvertTimeStringToDecimal("07:30"));
        }

        /// <summary>
        /// Each case goes to the nearest quarter hour: 7.10 goes down to 7.0, 7.20 up to 7.25 and
        /// 7.95 up to 8.0. The check compares to six decimal places.
        /// </summary>
        [Theory]
        [InlineData(7.10, 7.0)]
        [InlineData(7.20, 7.25)]
        [InlineData(7.50, 7.5)]
        [InlineData(7.70, 7.75)]
        [InlineData(7.95, 8.0)]
        public void RoundTimeTo15minutes_rounds_to_quarters(double time, double expected)
        {
            Assert.Equal(expected, DateTimeHelper.RoundTimeTo15minutes(time), 6);
        }

        [Fact]
        public void Weeks_start_on_the_given_day()
        {
            // 10 December 2026 is a Thursday. The default week start gives Sunday the 6th and a
            // Monday start gives the 7th. The next Saturday keeps the 15:00 time of day, on the
            // 12th.
            var thursday = new DateTime(2026, 12, 10, 15, 0, 0);
            Assert.Equal(new DateTime(2026, 12, 6), DateTimeHelper.GetFirstDateOfWeekFromDate(thursday).Date);
            Assert.Equal(new DateTime(2026, 12, 7), DateTimeHelper.StartOfWeek(thursday, DayOfWeek.Monday));
            Assert.Equal(new DateTime(2026, 12, 12, 15, 0, 0), DateTimeHelper.GetNextWeekday(thursday, DayOfWeek.Saturday));
        }
    }
}
