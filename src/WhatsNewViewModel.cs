/*
 * Turns a version's semicolon-separated news and fixes into arrays for display, with flags that
 * tell whether each list has content.
 */
using System;

namespace Pelberia.Mobile
{
    public class WhatsNewViewModel
    {
        public WhatsNewViewModel(VersionModel version)
        {
            if(!string.IsNullOrEmpty(version.News))
            {
                this.HasNews = true;
                // An input such as "A;B" gives two entries; when the input is empty, the flag
                // stays false and the array stays null.
                this.News = version.News.Split(';');
            }

            if(!string.IsNullOrEmpty(version.Fixes))
            {
                this.HasFixes = true;
                this.Fixes = version.Fixes.Split(';');
            }
        }

        public string[] Fixes { get; set; }

        public bool HasFixes { get; set; }

        public bool HasNews { get; set; }

        public string[] News { get; set; }
    }
}
