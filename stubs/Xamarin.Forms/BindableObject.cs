// Stand-in for Xamarin.Forms: bindable properties and objects (values, defaults, callbacks, bindings, dynamic resources).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal ValidateValueDelegate Validate;
        internal BindingPropertyChangedDelegate Changed;
        internal BindingPropertyChangingDelegate Changing;
        internal CoerceValueDelegate Coerce;
        internal CreateDefaultValueDelegate Creator;

        BindableProperty(string name, Type type, Type declaringType, object defaultValue, BindingMode mode)
        {
            PropertyName = name;
            ReturnType = type;
            DeclaringType = declaringType;
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            // Xamarin.Forms throws ArgumentException when a non-null default is not of the return
            // type; this stub converts it where it can and otherwise keeps it as given, so an int
            // 300 given for a double property becomes 300.0 here.
            DefaultValue = defaultValue == null
                ? (type.IsValueType ? Activator.CreateInstance(type) : null)
                : TypeConversion.TryConvert(defaultValue, type, out var v) ? v : defaultValue;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode)
            { Validate = validateValue, Changed = propertyChanged, Changing = propertyChanging, Coerce = coerceValue, Creator = defaultValueCreator };

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

        public override string ToString() => DeclaringType?.Name + "." + PropertyName;
    }

    public abstract class BindableObject : INotifyPropertyChanged, IDynamicResourceHandler
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject),
            propertyChanged: (b, o, n) => b.ContextChanged());

        internal sealed class Slot
        {
            public object Value;
            public bool IsSet, FromStyle, Created;
            public BindingInstance Binding;
            public string DynamicKey;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        internal object inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        Slot GetSlot(BindableProperty p)
        {
            if (!slots.TryGetValue(p, out var s))
                slots[p] = s = new Slot();
            return s;
        }

        public object GetValue(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var s) && (s.IsSet || s.Created))
                return s.Value;
            if (property == BindingContextProperty)
                return inheritedContext;
            if (property.Creator != null)
            {
                s = GetSlot(property);
                s.Value = property.Creator(this);
                s.Created = true;
                return s.Value;
            }
            return property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => slots.TryGetValue(property, out var s) && s.IsSet;

        public void SetValue(BindableProperty property, object value) => SetValueCore(property, value);

        internal void SetValueCore(BindableProperty p, object value, bool fromBinding = false, bool fromStyle = false, bool keepDynamic = false)
        {
            // When the value cannot be converted, Xamarin.Forms logs a warning and leaves the
            // property unchanged; this stub throws ArgumentException instead, and only values
            // coming from a binding are dropped silently.
            if (!TypeConversion.TryConvert(value, p.ReturnType, out var v))
            {
                if (fromBinding)
                    return;
                throw new ArgumentException($"Value of type {value.GetType()} is not valid for {p}");
            }
            // Xamarin.Forms validates the value before it coerces it; here coercion runs first, so
            // Validate sees the coerced value.
            if (p.Coerce != null)
                v = p.Coerce(this, v);
            if (p.Validate != null && !p.Validate(this, v))
                throw new ArgumentException($"Value is an invalid value for {p}");
            var s = GetSlot(p);
            if (fromStyle && s.IsSet && !s.FromStyle)
                return;
            if (!fromBinding && !fromStyle)
            {
                if (s.Binding != null && s.Binding.Mode != BindingMode.TwoWay && s.Binding.Mode != BindingMode.OneWayToSource)
                {
                    s.Binding.Unapply();
                    s.Binding = null;
                }
                if (!keepDynamic)
                    s.DynamicKey = null;
            }
            var old = GetValue(p);
            if (!fromBinding)
                s.FromStyle = fromStyle;
            if (s.IsSet && Equals(old, v))
                return;
            s.Value = v;
            s.IsSet = true;
            if (Equals(old, v))
                return;
            OnPropertyChanging(p.PropertyName);
            p.Changing?.Invoke(this, old, v);
            if (!fromBinding)
                s.Binding?.SendBack(v);
            Changed(p, old, v);
        }

        void Changed(BindableProperty p, object old, object v)
        {
            OnPropertyChanged(p.PropertyName);
            p.Changed?.Invoke(this, old, v);
        }

        public void ClearValue(BindableProperty property)
        {
            if (!slots.TryGetValue(property, out var s) || !s.IsSet)
                return;
            var old = s.Value;
            s.IsSet = s.FromStyle = s.Created = false;
            s.Value = null;
            var v = GetValue(property);
            if (!Equals(old, v))
                Changed(property, old, v);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            var s = GetSlot(targetProperty);
            s.Binding?.Unapply();
            s.Binding = binding.CreateInstance(this, targetProperty);
            s.Binding.Apply();
        }

        internal void SetStyleBinding(BindableProperty p, BindingBase binding)
        {
            var s = GetSlot(p);
            if (s.IsSet && !s.FromStyle || s.Binding != null)
                return;
            s.FromStyle = true;
            SetBinding(p, binding);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var s) && s.Binding != null)
            {
                s.Binding.Unapply();
                s.Binding = null;
            }
        }

        internal void ClearStyleValue(BindableProperty p)
        {
            if (!slots.TryGetValue(p, out var s) || !s.FromStyle)
                return;
            RemoveBinding(p);
            s.DynamicKey = null;
            ClearValue(p);
        }

        internal object Snapshot(BindableProperty p)
            => slots.TryGetValue(p, out var s) && s.IsSet ? new Slot { Value = s.Value, IsSet = true, FromStyle = s.FromStyle } : null;

        internal void Restore(BindableProperty p, object snapshot)
        {
            var old = GetValue(p);
            var s = GetSlot(p);
            var saved = snapshot as Slot;
            s.IsSet = saved != null;
            s.Created = false;
            s.Value = saved?.Value;
            s.FromStyle = saved?.FromStyle ?? false;
            var v = GetValue(p);
            if (!Equals(old, v))
                Changed(p, old, v);
            s.Binding?.Apply();
        }

        internal void SetDynamicResource(BindableProperty property, string key, bool fromStyle)
        {
            var s = GetSlot(property);
            if (fromStyle && s.IsSet && !s.FromStyle)
                return;
            RemoveBinding(property);
            s.DynamicKey = key;
            s.FromStyle = fromStyle;
            ResolveDynamic(property, s);
        }

        void IDynamicResourceHandler.SetDynamicResource(BindableProperty property, string key) => SetDynamicResource(property, key, false);

        void ResolveDynamic(BindableProperty p, Slot s)
        {
            if (Element.FindResource(this, s.DynamicKey, out var v))
                SetValueCore(p, v, fromStyle: s.FromStyle, keepDynamic: true);
        }

        internal void RefreshDynamic()
        {
            foreach (var kv in slots.Where(kv => kv.Value.DynamicKey != null).ToList())
                ResolveDynamic(kv.Key, kv.Value);
        }

        internal void ReapplyTreeBindings()
        {
            foreach (var s in slots.Values.Where(s => s.Binding != null && s.Binding.TreeDependent).ToList())
                s.Binding.Apply();
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            var old = bindable.BindingContext;
            bindable.inheritedContext = value;
            if (bindable.slots.TryGetValue(BindingContextProperty, out var s) && (s.IsSet || s.Binding != null))
            {
                s.Binding?.Apply();
                return;
            }
            if (!ReferenceEquals(old, value))
            {
                bindable.OnPropertyChanging(nameof(BindingContext));
                bindable.Changed(BindingContextProperty, old, value);
            }
        }

        void ContextChanged()
        {
            foreach (var kv in slots.Where(kv => kv.Value.Binding != null && kv.Key != BindingContextProperty).ToList())
                kv.Value.Binding.Apply();
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
    }

    // Conversions used for SetValue, bindings and setters: implicit operators, type converters from strings, IConvertible.
    internal static class TypeConversion
    {
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            // Xamarin.Forms refuses null for a non-nullable value type, so SetValue leaves the
            // property unchanged; this stub accepts it as the type's default, so null given for a
            // bool property sets false.
            if (value == null)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                    result = Activator.CreateInstance(type);
                return true;
            }
            if (type.IsInstanceOfType(value))
                return true;
            type = Nullable.GetUnderlyingType(type) ?? type;
            var vt = value.GetType();
            var op = Implicit(vt, vt, type) ?? Implicit(type, vt, type);
            if (op != null)
            {
                result = op.Invoke(null, new[] { value });
                return true;
            }
            try
            {
                if (type == typeof(string))
                    result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
                else if (value is string s && Converter(type) is TypeConverter tc)
                    result = tc.ConvertFromInvariantString(s);
                else if (type.IsEnum)
                    result = value is string es ? Enum.Parse(type, es) : Enum.ToObject(type, value);
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                    result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                else
                    return false;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException || e is InvalidOperationException)
            {
                return false;
            }
        }

        static MethodInfo Implicit(Type owner, Type from, Type to) => owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));

        public static TypeConverter Converter(Type type)
        {
            var a = type.GetCustomAttribute<TypeConverterAttribute>();
            return a == null ? null : (TypeConverter)Activator.CreateInstance(Type.GetType(a.ConverterTypeName, true));
        }
    }
}
