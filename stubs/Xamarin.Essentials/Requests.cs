// Stand-in for Xamarin.Essentials: links, calls and mails the app asks for are kept in lists that tests read.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static List<Uri> Opened { get; } = new List<Uri>();

        /// <summary>
        /// Nothing is opened here; the URI is only recorded, whereas Xamarin.Essentials opens a
        /// browser.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static List<string> Opened { get; } = new List<string>();

        /// <summary>
        /// Always true in this stub; Xamarin.Essentials asks the platform whether an app can handle
        /// the URI.
        /// </summary>
        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());

        public static Task OpenAsync(string uri)
        {
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static List<string> Dialed { get; } = new List<string>();

        public static void Open(string number) => Dialed.Add(number);
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static List<EmailMessage> Composed { get; } = new List<EmailMessage>();

        public static Task ComposeAsync(EmailMessage message)
        {
            Composed.Add(message);
            return Task.CompletedTask;
        }
    }

    public class FeatureNotEnabledException : Exception { }

    public class FeatureNotSupportedException : Exception { }

    public class PermissionException : Exception { }
}
