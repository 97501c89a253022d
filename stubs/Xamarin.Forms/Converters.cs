// Stand-in for Xamarin.Forms: type converters for XAML literals.
// How the loader finds them: a Xamarin.Forms.TypeConverterAttribute on the CLR property being set (FontSize, On.Platform,
// UriImageSource.Uri, CarouselView.IndicatorView, VisualElement.Visual) wins; otherwise the one on the target type (Color, Thickness,
// GridLength, LayoutOptions, CornerRadius, ImageSource, Keyboard, Row/ColumnDefinitionCollection, FlexBasis, TextDecorations).
// The loader creates it and calls ConvertFromInvariantString(text). Enums without a converter go through Enum.Parse, primitives through
// Convert.ChangeType (invariant culture), Type through the loader's own resolution; ReferenceTypeConverter means "find this x:Name".
// SetValue, bindings and setters use the same converters when they receive a string (TypeConversion in BindableObject.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public abstract class TypeConverter
    {
        /// <summary>
        /// A null sourceType gives false in this stub, while Xamarin.Forms throws
        /// ArgumentNullException.
        /// </summary>
        public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);
        public virtual object ConvertFromInvariantString(string value) => throw new NotSupportedException();

        internal static double[] Numbers(string value) => value.Split(',').Select(v => double.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray();

        internal static object Named(Type type, string value)
        {
            var name = value.Trim();
            name = name.Substring(name.LastIndexOf('.') + 1);
            var flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase;
            return type.GetField(name, flags)?.GetValue(null) ?? type.GetProperty(name, flags)?.GetValue(null)
                ?? throw new InvalidOperationException($"Cannot convert \"{value}\" into {type}");
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type) => ConverterTypeName = type.AssemblyQualifiedName;
        public TypeConverterAttribute(string typeName) => ConverterTypeName = typeName;
        public string ConverterTypeName { get; }
    }

    public class ColorTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only hex and named colors parse in this stub, and any other text throws
        /// InvalidOperationException from Named. Xamarin.Forms also reads the rgb(), rgba(), hsl()
        /// and hsla() forms.
        /// </summary>
        public override object ConvertFromInvariantString(string value)
            => value.Trim().StartsWith("#") ? Color.FromHex(value) : Named(typeof(Color), value);
    }

    public class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // Without commas Xamarin.Forms reads the CSS form: "vertical horizontal", "top horizontal bottom" or "top right bottom left".
            var parts = value.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!value.Contains(",") && parts.Length > 1)
            {
                var c = Numbers(string.Join(",", parts));
                return c.Length == 2 ? new Thickness(c[1], c[0]) : c.Length == 3 ? new Thickness(c[1], c[0], c[1], c[2]) : new Thickness(c[3], c[0], c[1], c[2]);
            }

            var n = Numbers(value);
            return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
        }
    }

    public class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var n = Numbers(value);
            return n.Length == 1 ? new CornerRadius(n[0]) : new CornerRadius(n[0], n[1], n[2], n[3]);
        }
    }

    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            value = value.Trim();
            if (string.Equals(value, "auto", StringComparison.OrdinalIgnoreCase))
                return GridLength.Auto;
            if (value.EndsWith("*"))
                return new GridLength(value == "*" ? 1 : double.Parse(value.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(value, CultureInfo.InvariantCulture));
        }
    }

    public class ColumnDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var c = new ColumnDefinitionCollection();
            foreach (var part in value.Split(','))
                c.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(part) });
            return c;
        }
    }

    public class RowDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var c = new RowDefinitionCollection();
            foreach (var part in value.Split(','))
                c.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(part) });
            return c;
        }
    }

    public sealed class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Named(typeof(LayoutOptions), value);
    }

    public sealed class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Named(typeof(Keyboard), value);
    }

    public sealed class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? ImageSource.FromUri(uri) : ImageSource.FromFile(value);
    }

    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var size)
                ? size
                : Device.GetNamedSize((NamedSize)Enum.Parse(typeof(NamedSize), value.Trim(), true), typeof(Label));
    }

    public class TextAlignmentConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            value = value.Trim();
            return string.Equals(value, "left", StringComparison.OrdinalIgnoreCase) ? TextAlignment.Start
                : string.Equals(value, "right", StringComparison.OrdinalIgnoreCase) ? TextAlignment.End
                : Enum.Parse(typeof(TextAlignment), value, true);
        }
    }

    public class TextDecorationConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => value.Replace("line-through", "Strikethrough").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Aggregate(TextDecorations.None, (d, v) => d | (TextDecorations)Enum.Parse(typeof(TextDecorations), v, true));
    }

    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => value.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
    }

    public class UriTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => string.IsNullOrWhiteSpace(value) ? null : new Uri(value.Trim(), UriKind.RelativeOrAbsolute);
    }

    public class VisualTypeConverter : TypeConverter
    {
        /// <summary>
        /// Any text other than Material, including null, gives VisualMarker.Default in this stub.
        /// Xamarin.Forms also resolves the names of other IVisual types.
        /// </summary>
        public override object ConvertFromInvariantString(string value)
            => string.Equals(value?.Trim(), "Material", StringComparison.OrdinalIgnoreCase) ? VisualMarker.Material : VisualMarker.Default;
    }

    // The value names an element of the XAML name scope: the loader resolves it (FindByName), this converter alone cannot.
    public sealed class ReferenceTypeConverter : TypeConverter { }
}
