// Stand-in for Xamarin.Forms.Xaml: finds the embedded .xaml of a class, or of a path in the app's original layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    // Each embedded .xaml is known by its path in the app's original layout: from its x:Class (namespace without the
    // assembly's name, as folders) and from its resource name's Styles/, Themes/, Views/ or Controls/ folder on.
    internal sealed class XamlFile
    {
        public string Class, Path, Alt;
        public XElement Root;

        static readonly Dictionary<Assembly, List<XamlFile>> index = new Dictionary<Assembly, List<XamlFile>>();
        static readonly string[] folders = { "Styles", "Themes", "Views", "Controls" };

        static List<XamlFile> Of(Assembly a)
        {
            lock (index)
            {
                if (index.TryGetValue(a, out var files))
                    return files;
                files = new List<XamlFile>();
                var prefix = a.GetName().Name + ".";
                foreach (var name in a.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                {
                    using (var reader = new StreamReader(a.GetManifestResourceStream(name)))
                    {
                        var root = XDocument.Parse(reader.ReadToEnd(), LoadOptions.SetLineInfo).Root;
                        var cls = (string)root.Attribute(XamlLoader.X + "Class");
                        var stem = name.Substring(0, name.Length - 5);
                        var parts = (stem.Contains("/") || stem.Contains("\\") ? stem : stem.Replace('.', '/')).Split('/', '\\').ToList();
                        var i = parts.FindLastIndex(Math.Max(parts.Count - 2, 0), p => folders.Contains(p));
                        var alt = i < 0 ? null : string.Join("/", parts.Skip(i)) + ".xaml";
                        var path = cls == null ? alt : (cls.StartsWith(prefix) ? cls.Substring(prefix.Length) : cls).Replace('.', '/') + ".xaml";
                        files.Add(new XamlFile { Class = cls, Path = path ?? name, Alt = alt, Root = root });
                    }
                }
                return index[a] = files;
            }
        }

        public static XamlFile ForClass(Type t) => Of(t.Assembly).FirstOrDefault(f => f.Class == t.FullName)
            ?? throw new XamlParseException("No embedded XAML for " + t.FullName);

        static XamlFile Find(Assembly a, string path) => Of(a).FirstOrDefault(f => string.Equals(f.Path, path, StringComparison.OrdinalIgnoreCase))
            ?? Of(a).FirstOrDefault(f => string.Equals(f.Alt, path, StringComparison.OrdinalIgnoreCase));

        public static XamlFile ForPath(Assembly a, string path) => Find(a, path) ?? throw new XamlParseException("No embedded XAML at " + path);

        // A Source relative to the file that names it, from where its x:Class puts it, else from its folder;
        // ".." stops at the project's root, as in a URI.
        public string Resolve(Assembly a, string source)
        {
            var first = Resolve(Path, source);
            return Alt == null || Find(a, first) != null ? first : Resolve(Alt, source);
        }

        static string Resolve(string from, string source)
        {
            source = source.Split(';')[0];
            var parts = source.StartsWith("/") ? new List<string>() : from.Split('/').Reverse().Skip(1).Reverse().ToList();
            foreach (var p in source.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (p == "..")
                {
                    if (parts.Count > 0)
                        parts.RemoveAt(parts.Count - 1);
                }
                else if (p != ".")
                    parts.Add(p);
            }
            return string.Join("/", parts);
        }
    }
}
