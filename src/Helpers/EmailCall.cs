/*
 * Opens the platform mail composer for an address passed as the command argument. Non-string and
 * empty arguments are ignored.
 */
using System;
using Xamarin.Essentials;
namespace Pelberia.Mobile.Helpers
{
    public class EmailCall
    {
        public static async void EmailCallClicked(object obj)
        {
            string passedArgument = obj as string;

            if (!string.IsNullOrEmpty(passedArgument))
            {
                await Launcher.OpenAsync(new Uri("mailto:" + passedArgument));
            }


        }
    }

}
