// Stand-in for Syncfusion.SfImageEditor.XForms: edits nothing; a new Source raises ImageLoaded, Save raises ImageSaving with the image's bytes.
using System;
using System.IO;
using System.Threading;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public class ImageLoadedEventArgs : EventArgs { }

    public class ImageSavingEventArgs : EventArgs
    {
        public Stream Stream { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class ToolbarSettings
    {
        public bool IsVisible { get; set; } = true;
    }

    public class SfImageEditor : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor),
            propertyChanged: (b, o, n) => ((SfImageEditor)b).ImageLoaded?.Invoke(b, new ImageLoadedEventArgs()));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();

        public event EventHandler<ImageLoadedEventArgs> ImageLoaded;
        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        /// <summary>
        /// Crop has an empty body in this stub, so the image is left as loaded; Syncfusion's editor
        /// crops it to the selected region.
        /// </summary>
        public void Crop() { }

        /// <summary>
        /// Rotate is empty here too, whereas Syncfusion's editor turns the image.
        /// </summary>
        public void Rotate() { }

        public void ToggleCropping(double widthRatio, double heightRatio) { }

        public void Save()
        {
            var source = Source is StreamImageSource s ? s.Stream(CancellationToken.None).Result : Source is FileImageSource f ? File.OpenRead(f.File) : null;
            var copy = new MemoryStream();
            if (source != null)
            {
                if (source.CanSeek)
                    source.Position = 0;
                source.CopyTo(copy);
                copy.Position = 0;
            }
            ImageSaving?.Invoke(this, new ImageSavingEventArgs { Stream = copy });
        }
    }
}
