/*
 * Drives a NumericPadView by tapped keys. Digits fill the time from the right, the back key undoes
 * the last digit, and DoneCommand runs for 07:30 but not for 00:73. Each change of the time is
 * passed to NumberTappedCommand, and the time returns to 00:00 after an accepted done.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.ViewModels.Profile.Timesheet;
using Xamarin.Forms;
using Xunit;

namespace Pelberia.Mobile.Tests
{
    public class NumericPadTests
    {
        [Fact]
        public void Digits_shift_in_from_the_right_back_undoes_and_done_accepts_only_a_valid_time()
        {
            AppHost.Start();
            var typed = new List<string>();
            int done = 0;
            var pad = new NumericPadView { NumberTappedCommand = new Command<string>(typed.Add), DoneCommand = new Command(() => done++) };

            pad.Tap("7");
            pad.Tap("3");
            Assert.Equal("00:73", pad.Time);
            pad.Tap("D");
            Assert.Equal("00:73", pad.Time);
            Assert.Equal(0, done);
            Assert.Equal("Heure invalide", Page.Alerts.Last().Message);

            pad.Tap("0");
            pad.Tap("B");
            pad.Tap("0");
            // Each digit or back tap reports the new time: 7 gives 00:07, 3 gives 00:73, 0 gives
            // 07:30, back returns 00:73 and 0 gives 07:30 again. The rejected done tap reports
            // nothing.
            Assert.Equal(new[] { "00:07", "00:73", "07:30", "00:73", "07:30" }, typed);
            pad.Tap("D");
            Assert.Equal(1, done);
            Assert.Equal("00:00", pad.Time);
        }
    }
}
