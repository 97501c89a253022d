/*
 * Opens a link string with the platform launcher; objects that aren't strings, and empty strings,
 * are ignored.
 */
using System;
using Xamarin.Essentials;

namespace Pelberia.Mobile.Helpers
{
    public class LinkHelper
    {
        public static async void LinkClicked(object obj)
        {
            var link = obj as string;

            if (!string.IsNullOrEmpty(link))
            {
                await Launcher.OpenAsync(new Uri(link));
            }
        }
    }
}
