// Stand-in for XamForms.HtmlLabel: a label holding HTML text; a tap on a link is raised with SendAnchorClicked(url).
using System;
using Xamarin.Forms;

namespace XamForms.HtmlLabel
{
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty DisableScrollingProperty = BindableProperty.Create(nameof(DisableScrolling), typeof(bool), typeof(HtmlLabel));

        public bool DisableScrolling { get => (bool)GetValue(DisableScrollingProperty); set => SetValue(DisableScrollingProperty, value); }

        public event EventHandler<string> AnchorClicked;

        public void SendAnchorClicked(string url) => AnchorClicked?.Invoke(this, url);
    }
}
