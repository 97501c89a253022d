// Stand-in for Xamarin.Forms: bindings (dotted paths, modes, converters, string formats, sources, relative and template bindings).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        internal abstract BindingInstance CreateInstance(BindableObject target, BindableProperty property);
        internal object Format(object value) => StringFormat == null ? value : string.Format(StringFormat, value);
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        internal object SourceFor(BindingInstance i) => Source == null ? i.Context : Source is RelativeBindingSource r ? r.Resolve(i.Target) : Source;

        internal override BindingInstance CreateInstance(BindableObject target, BindableProperty property)
            => new PathBinding(this, target, property, Path, Converter, ConverterParameter, SourceFor, Source is RelativeBindingSource);
    }

    public sealed class TemplateBinding : BindingBase
    {
        public TemplateBinding() { }

        public TemplateBinding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingInstance CreateInstance(BindableObject target, BindableProperty property)
            => new PathBinding(this, target, property, Path, Converter, ConverterParameter, i => (i.Target as Element)?.TemplatedParent, true);
    }

    [ContentProperty(nameof(Bindings))]
    public sealed class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; } = new List<BindingBase>();
        public IMultiValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingInstance CreateInstance(BindableObject target, BindableProperty property) => new MultiInstance(this, target, property);
    }

    public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }

        internal object Resolve(BindableObject target)
        {
            var e = target as Element;
            if (Mode == RelativeBindingSourceMode.Self)
                return target;
            if (Mode == RelativeBindingSourceMode.TemplatedParent)
                return e?.TemplatedParent;
            var level = AncestorLevel;
            for (e = e?.Parent; e != null; e = e.Parent)
            {
                var c = Mode == RelativeBindingSourceMode.FindAncestor ? e : e.BindingContext;
                if (c != null && AncestorType.IsInstanceOfType(c) && --level <= 0)
                    return c;
            }
            return null;
        }
    }

    internal abstract class BindingInstance
    {
        public readonly BindableObject Target;
        public readonly BindableProperty Property;
        public readonly BindingMode Mode;

        protected BindingInstance(BindingBase b, BindableObject target, BindableProperty property)
        {
            Target = target;
            Property = property;
            Mode = b.Mode == BindingMode.Default ? property.DefaultBindingMode : b.Mode;
        }

        public object Context => Property == BindableObject.BindingContextProperty ? Target.inheritedContext : Target.BindingContext;
        public virtual bool TreeDependent => false;
        public abstract void Apply();
        public abstract void Unapply();
        public virtual void SendBack(object value) { }
        protected void Push(object value) => Target.SetValueCore(Property, value, fromBinding: true);
    }

    internal sealed class PathBinding : BindingInstance
    {
        readonly BindingBase binding;
        readonly PathWatcher watcher;
        readonly IValueConverter converter;
        readonly object parameter;
        readonly Func<BindingInstance, object> source;
        readonly bool tree;
        bool sending;

        public PathBinding(BindingBase b, BindableObject target, BindableProperty property, string path, IValueConverter converter, object parameter,
            Func<BindingInstance, object> source, bool tree) : base(b, target, property)
        {
            binding = b;
            watcher = new PathWatcher(path, Apply);
            this.converter = converter;
            this.parameter = parameter;
            this.source = source;
            this.tree = tree;
        }

        public override bool TreeDependent => tree;

        public override void Apply()
        {
            if (sending)
                return;
            var src = source(this);
            if (Mode == BindingMode.OneWayToSource)
            {
                watcher.TryGet(src, false, out _);
                SendBack(Target.GetValue(Property));
                return;
            }
            if (!watcher.TryGet(src, Mode != BindingMode.OneTime, out var v))
            {
                // A path that cannot be followed pushes the property's default value here, whereas
                // Xamarin.Forms first uses the binding's FallbackValue when one is set; this
                // stub's bindings have no FallbackValue or TargetNullValue.
                Push(Property.DefaultValue);
                return;
            }
            if (converter != null)
                v = converter.Convert(v, Property.ReturnType, parameter, CultureInfo.CurrentUICulture);
            Push(binding.Format(v));
        }

        public override void Unapply() => watcher.Detach();

        public override void SendBack(object value)
        {
            if (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource || watcher.LeafType == null)
                return;
            if (converter != null)
                value = converter.ConvertBack(value, watcher.LeafType, parameter, CultureInfo.CurrentUICulture);
            sending = true;
            try { watcher.TrySet(value); }
            finally { sending = false; }
        }
    }

    /// <summary>
    /// MultiInstance does not override SendBack, so a TwoWay or OneWayToSource MultiBinding never
    /// calls ConvertBack and never writes to its sources, unlike Xamarin.Forms, which pushes
    /// converted-back values to the child bindings.
    /// </summary>
    internal sealed class MultiInstance : BindingInstance
    {
        readonly MultiBinding multi;
        readonly PathWatcher[] watchers;

        public MultiInstance(MultiBinding m, BindableObject target, BindableProperty property) : base(m, target, property)
        {
            multi = m;
            // Each child is cast to Binding, so a TemplateBinding or nested MultiBinding child
            // throws InvalidCastException, whereas Xamarin.Forms accepts any BindingBase child.
            watchers = m.Bindings.Select(b => new PathWatcher(((Binding)b).Path, Apply)).ToArray();
        }

        public override void Apply()
        {
            var values = new object[watchers.Length];
            for (var i = 0; i < values.Length; i++)
            {
                var b = (Binding)multi.Bindings[i];
                if (watchers[i].TryGet(b.SourceFor(this), Mode != BindingMode.OneTime, out var v))
                    values[i] = b.Format(b.Converter == null ? v : b.Converter.Convert(v, typeof(object), b.ConverterParameter, CultureInfo.CurrentUICulture));
            }
            Push(multi.Converter != null
                ? multi.Converter.Convert(values, Property.ReturnType, multi.ConverterParameter, CultureInfo.CurrentUICulture)
                : string.Format(multi.StringFormat ?? "{0}", values));
        }

        public override void Unapply()
        {
            foreach (var w in watchers)
                w.Detach();
        }
    }

    // Walks a dotted path from a source, listening to INotifyPropertyChanged on every object of the path.
    internal sealed class PathWatcher
    {
        readonly string[] parts;
        readonly Action changed;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object owner;
        PropertyInfo leaf;

        public PathWatcher(string path, Action changed)
        {
            parts = (path ?? "").Split('.').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
            this.changed = changed;
        }

        public Type LeafType => leaf?.PropertyType;

        public bool TryGet(object source, bool listen, out object value)
        {
            Detach();
            leaf = null;
            value = source;
            foreach (var name in parts)
            {
                if (value == null)
                    return false;
                if (listen && value is INotifyPropertyChanged n)
                {
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            changed();
                    };
                    n.PropertyChanged += h;
                    subscriptions.Add((n, h));
                }
                var p = Find(value.GetType(), name);
                if (p == null)
                    return false;
                owner = value;
                leaf = p;
                value = p.GetValue(value);
            }
            return true;
        }

        public void TrySet(object value)
        {
            if (leaf.CanWrite && TypeConversion.TryConvert(value, leaf.PropertyType, out var v))
                leaf.SetValue(owner, v);
        }

        public void Detach()
        {
            foreach (var (n, h) in subscriptions)
                n.PropertyChanged -= h;
            subscriptions.Clear();
        }

        internal static PropertyInfo Find(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                // Indexer steps are not parsed. A step such as Items[0] is looked up as a property
                // literally named "Items[0]", finds nothing, and the path fails; Xamarin.Forms
                // binding paths support indexers.
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                    return p;
            }
            return null;
        }
    }
}
