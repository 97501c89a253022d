// Stand-in for Xamarin.Forms.Xaml: the markup extensions that XAML names ({Binding}, {StaticResource}, {x:Static} ...).
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "Xamarin.Forms.Xaml")]

namespace Xamarin.Forms.Xaml
{
    [ContentProperty(nameof(Path))]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) => new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Path))]
    public sealed class TemplateBindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = Binding.SelfPath;
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) => new TemplateBinding(Path, Mode, Converter, ConverterParameter, StringFormat);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Key))]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }
        /// <summary>
        /// Casts the provider to this stub's own loader, so any other IServiceProvider throws
        /// InvalidCastException, where Xamarin.Forms reads the services it needs from the provider
        /// it is given.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) => ((XamlLoader)serviceProvider).Resource(Key, null);
    }

    [ContentProperty(nameof(Key))]
    public sealed class DynamicResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider) => new DynamicResource(Key);
    }

    [ContentProperty(nameof(Name))]
    public sealed class ReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider) => ((XamlLoader)serviceProvider).Name(Name);
    }

    [ContentProperty(nameof(Member))]
    public sealed class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var dot = Member.LastIndexOf('.');
            var type = ((XamlLoader)serviceProvider).TypeName(Member.Substring(0, dot), null);
            var name = Member.Substring(dot + 1);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            // A member that is neither a public static field nor a public static property ends in
            // a NullReferenceException here, where Xamarin.Forms throws a XamlParseException.
            return type.GetField(name, flags) is FieldInfo f ? f.GetValue(null) : type.GetProperty(name, flags).GetValue(null);
        }
    }

    [ContentProperty(nameof(TypeName))]
    public sealed class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }
        public Type ProvideValue(IServiceProvider serviceProvider) => ((XamlLoader)serviceProvider).TypeName(TypeName, null);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public sealed class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    public sealed class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Android { get; set; }
        public object iOS { get; set; }
        public object UWP { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var loader = (XamlLoader)serviceProvider;
            // Only these three platforms are recognised, and any other RuntimePlatform falls back
            // to Default, where the Xamarin.Forms extension also has properties for platforms such
            // as macOS and WPF.
            var v = Device.RuntimePlatform == Device.Android ? Android : Device.RuntimePlatform == Device.iOS ? iOS : Device.RuntimePlatform == Device.UWP ? UWP : null;
            return loader.Convert(v ?? Default, loader.Expected, null, null);
        }
    }

    [ContentProperty(nameof(Mode))]
    public sealed class RelativeSourceExtension : IMarkupExtension<RelativeBindingSource>
    {
        public RelativeBindingSourceMode Mode { get; set; } = RelativeBindingSourceMode.FindAncestor;
        public Type AncestorType { get; set; }
        public int AncestorLevel { get; set; } = 1;

        public RelativeBindingSource ProvideValue(IServiceProvider serviceProvider) => new RelativeBindingSource(
            Mode == RelativeBindingSourceMode.FindAncestor && !typeof(Element).IsAssignableFrom(AncestorType) ? RelativeBindingSourceMode.FindAncestorBindingContext : Mode,
            AncestorType, AncestorLevel);
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
