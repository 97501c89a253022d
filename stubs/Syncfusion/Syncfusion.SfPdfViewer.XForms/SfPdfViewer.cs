// Stand-in for Syncfusion.SfPdfViewer.XForms: the viewer keeps the document stream and password it is given (nothing is rendered);
// SendPasswordErrorOccurred is what a wrong password would raise.
using System;
using System.IO;
using System.Resources;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class PasswordErrorOccurredEventArgs : EventArgs
    {
        public string Description { get; internal set; }
    }

    public class PdfViewerResourceManager
    {
        public static ResourceManager Manager { get; set; }
    }

    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer));
        public static readonly BindableProperty IsPasswordViewEnabledProperty = BindableProperty.Create(nameof(IsPasswordViewEnabled), typeof(bool), typeof(SfPdfViewer), true);
        public static readonly BindableProperty IsToolbarVisibleProperty = BindableProperty.Create(nameof(IsToolbarVisible), typeof(bool), typeof(SfPdfViewer), true);
        public static readonly BindableProperty BookmarkPaneVisibleProperty = BindableProperty.Create(nameof(BookmarkPaneVisible), typeof(bool), typeof(SfPdfViewer));
        public static readonly BindableProperty MaximumZoomPercentageProperty = BindableProperty.Create(nameof(MaximumZoomPercentage), typeof(int), typeof(SfPdfViewer), 400);

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }
        public bool IsPasswordViewEnabled { get => (bool)GetValue(IsPasswordViewEnabledProperty); set => SetValue(IsPasswordViewEnabledProperty, value); }
        public bool IsToolbarVisible { get => (bool)GetValue(IsToolbarVisibleProperty); set => SetValue(IsToolbarVisibleProperty, value); }
        public bool BookmarkPaneVisible { get => (bool)GetValue(BookmarkPaneVisibleProperty); set => SetValue(BookmarkPaneVisibleProperty, value); }
        public int MaximumZoomPercentage { get => (int)GetValue(MaximumZoomPercentageProperty); set => SetValue(MaximumZoomPercentageProperty, value); }

        public string Password { get; private set; }

        public event EventHandler<PasswordErrorOccurredEventArgs> PasswordErrorOccurred;

        /// <summary>
        /// LoadDocument only stores the stream and password, and no page is read or password
        /// checked. So PasswordErrorOccurred comes only from SendPasswordErrorOccurred, whereas
        /// Syncfusion's viewer opens the document and raises that event itself on a wrong password.
        /// </summary>
        public void LoadDocument(Stream stream, string password = null)
        {
            Password = password;
            InputFileStream = stream;
        }

        public void Unload()
        {
            Password = null;
            InputFileStream = null;
        }

        public void SendPasswordErrorOccurred(string description) => PasswordErrorOccurred?.Invoke(this, new PasswordErrorOccurredEventArgs { Description = description });
    }
}
