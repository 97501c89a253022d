/*
 * Opens an SMS composer for a number string; non-string or empty input does nothing.
 */
using System;
using System.Linq;
using Xamarin.Essentials;

namespace Pelberia.Mobile.Helpers
{
    public class SmsCallHelper
    {
        public static async void SmsCallClicked(object obj)
        {
            var number = obj as string;

            if (!string.IsNullOrEmpty(number))
            {
                // Strips non-digits, so "06-12" becomes "0612".
                number = new string(number.Where(char.IsDigit).ToArray());
                await Launcher.OpenAsync(new Uri("sms:" + number));
            }
        }
    }
}
