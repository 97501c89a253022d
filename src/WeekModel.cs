/*
 * Pairs a date with its text; nothing here checks the date's weekday.
 */
using System;

namespace Pelberia.Mobile
{
    public class WeekModel
    {
        public DateTime SundayDate { get; set; }
        public string Text { get; set; }
    }
}
