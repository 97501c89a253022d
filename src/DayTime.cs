/*
 * Holds optional morning and afternoon start and end times for one day, each null when not set.
 */
using System;

namespace Pelberia.Mobile
{
    public class DayTime
    {
        public TimeSpan? EndAM { get; set; }
        public TimeSpan? EndPM { get; set; }
        public TimeSpan? StartAM { get; set; }
        public TimeSpan? StartPM { get; set; }
    }
}
