/*
 * Describes video sources of three kinds, a local file, a bundled resource or a URI, as bindable
 * elements created through factory methods on the abstract base. The type converter turns a XAML
 * string into a source: an absolute URI with a scheme other than file becomes a URI source, and
 * everything else, including file URIs and relative paths, becomes a resource source.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class FileVideoSource : VideoSource
    {
        /// <summary>
        /// Bindable, so it can be set from XAML or a binding; it defaults to null.
        /// </summary>
        public static readonly BindableProperty FileProperty =
            BindableProperty.Create("File", typeof(string), typeof(FileVideoSource), default(string));

        public string File
        {
            get { return (string)GetValue(FileProperty); }
            set { SetValue(FileProperty, value); }
        }
    }

    public class ResourceVideoSource : VideoSource
    {
        public static readonly BindableProperty PathProperty =
            BindableProperty.Create("Path", typeof(string), typeof(ResourceVideoSource), default(string));

        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }
    }

    public class UriVideoSource : VideoSource
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create("Uri", typeof(string), typeof(UriVideoSource), default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }

    /// <summary>
    /// The converter lets XAML assign a plain string wherever a VideoSource is expected.
    /// </summary>
    [TypeConverter(typeof(VideoSourceConverter))]
    public abstract class VideoSource : Element
    {
        public static VideoSource FromFile(string file)
            => new FileVideoSource { File = file };

        public static VideoSource FromResource(string path)
            => new ResourceVideoSource { Path = path };

        public static VideoSource FromUri(string uri)
            => new UriVideoSource { Uri = uri };
    }

    public class VideoSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // Null, empty or whitespace input throws instead of producing a source.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new InvalidOperationException("Cannot convert null or whitespace to ImageSource");
            }

            if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file")
            {
                return VideoSource.FromUri(value);
            }

            return VideoSource.FromResource(value);
        }
    }
}
