// Stand-in for Xamarin.Forms: resource dictionaries (merged, loaded from a source), styles, setters, data and multi triggers, visual states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    // The XAML loader (Xaml/Loader) adds SetAndLoadSource to this partial class; it fills `mergedInstance`
    // (or adds the entries to this dictionary) and sets `source`. The Source setter calls SourceLoader when the loader sets it.
    public partial class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> inner = new Dictionary<string, object>();
        readonly ObservableCollection<ResourceDictionary> merged = new ObservableCollection<ResourceDictionary>();
        internal ResourceDictionary mergedInstance;
        internal Uri source;
        internal static Action<ResourceDictionary, Uri> SourceLoader = null;
        internal event Action ValuesChanged;

        public ResourceDictionary()
        {
            merged.CollectionChanged += (s, e) =>
            {
                foreach (var d in e.OldItems?.Cast<ResourceDictionary>() ?? Enumerable.Empty<ResourceDictionary>())
                    d.ValuesChanged -= OnValuesChanged;
                foreach (var d in e.NewItems?.Cast<ResourceDictionary>() ?? Enumerable.Empty<ResourceDictionary>())
                    d.ValuesChanged += OnValuesChanged;
                OnValuesChanged();
            };
        }

        internal void OnValuesChanged() => ValuesChanged?.Invoke();

        public ICollection<ResourceDictionary> MergedDictionaries => merged;

        public Uri Source
        {
            get => source;
            set
            {
                source = value;
                SourceLoader?.Invoke(this, value);
            }
        }

        public object this[string key]
        {
            get => TryGetValue(key, out var v) ? v : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set
            {
                inner[key] = value;
                OnValuesChanged();
            }
        }

        public bool TryGetValue(string key, out object value)
        {
            if (inner.TryGetValue(key, out value) || mergedInstance != null && mergedInstance.TryGetValue(key, out value))
                return true;
            foreach (var d in merged.Reverse())
                if (d.TryGetValue(key, out value))
                    return true;
            return false;
        }

        public void Add(string key, object value)
        {
            inner.Add(key, value);
            OnValuesChanged();
        }

        public void Add(Style style) => Add(style.TargetType.FullName, style);

        public bool Remove(string key)
        {
            var removed = inner.Remove(key);
            OnValuesChanged();
            return removed;
        }

        public void Clear()
        {
            inner.Clear();
            OnValuesChanged();
        }

        public bool ContainsKey(string key) => inner.ContainsKey(key);
        public ICollection<string> Keys => inner.Keys;
        public ICollection<object> Values => inner.Values;
        public int Count => inner.Count;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int index) => ((ICollection<KeyValuePair<string, object>>)inner).CopyTo(array, index);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => Remove(item.Key);
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType) => TargetType = targetType;

        public Type TargetType { get; internal set; }
        public Style BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var s in Setters)
                s.Apply(target);
            foreach (var t in Triggers)
                t.Attach(target);
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var t in Triggers)
                t.Detach(target);
            foreach (var s in Setters)
                target.ClearStyleValue(s.Property);
            BasedOn?.Unapply(target);
        }
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        internal void Apply(BindableObject target)
        {
            if (Value is BindingBase b)
                target.SetStyleBinding(Property, b);
            else if (Value is DynamicResource d)
                target.SetDynamicResource(Property, d.Key, true);
            else
                target.SetValueCore(Property, Value, fromStyle: true);
        }

        // Trigger setters win over local values and are undone when the trigger turns off.
        internal void ApplyOver(BindableObject target)
        {
            var v = Value;
            if (v is DynamicResource d && !Element.FindResource(target, d.Key, out v))
                return;
            target.SetValueCore(Property, v, fromBinding: true);
        }
    }

    public abstract class TriggerBase : BindableObject
    {
        readonly Dictionary<BindableObject, List<(BindableProperty, object)>> active = new Dictionary<BindableObject, List<(BindableProperty, object)>>();
        internal readonly List<BindableObject> targets = new List<BindableObject>();

        internal TriggerBase(Type targetType) => TargetType = targetType;

        public Type TargetType { get; internal set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal abstract IList<Condition> ConditionList { get; }

        internal void Attach(BindableObject target)
        {
            targets.Add(target);
            foreach (var c in ConditionList)
                c.Attach(target, this);
            Evaluate(target);
        }

        internal void Detach(BindableObject target)
        {
            targets.Remove(target);
            foreach (var c in ConditionList)
                c.Detach(target);
            Switch(target, false);
        }

        internal void Evaluate(BindableObject target)
        {
            if (targets.Contains(target))
                Switch(target, ConditionList.All(c => c.IsTrue(target)));
        }

        void Switch(BindableObject target, bool on)
        {
            if (on && !active.ContainsKey(target))
            {
                active[target] = Setters.Select(s => (s.Property, target.Snapshot(s.Property))).ToList();
                foreach (var s in Setters)
                    s.ApplyOver(target);
            }
            else if (!on && active.TryGetValue(target, out var saved))
            {
                active.Remove(target);
                for (var i = saved.Count - 1; i >= 0; i--)
                    target.Restore(saved[i].Item1, saved[i].Item2);
            }
        }
    }

    [ContentProperty("Setters")]
    public sealed class DataTrigger : TriggerBase
    {
        readonly BindingCondition condition = new BindingCondition();

        public DataTrigger(Type targetType) : base(targetType) { }

        public BindingBase Binding { get => condition.Binding; set => condition.Binding = value; }
        public object Value { get => condition.Value; set => condition.Value = value; }
        internal override IList<Condition> ConditionList => new Condition[] { condition };
    }

    [ContentProperty("Setters")]
    public sealed class MultiTrigger : TriggerBase
    {
        public MultiTrigger(Type targetType) : base(targetType) { }

        public IList<Condition> Conditions { get; } = new List<Condition>();
        internal override IList<Condition> ConditionList => Conditions;
    }

    public abstract class Condition
    {
        internal Condition() { }
        internal abstract void Attach(BindableObject target, TriggerBase trigger);
        internal abstract void Detach(BindableObject target);
        internal abstract bool IsTrue(BindableObject target);
    }

    public sealed class BindingCondition : Condition
    {
        BindableProperty bound;

        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override void Attach(BindableObject target, TriggerBase trigger)
        {
            bound ??= BindableProperty.CreateAttached("Condition", typeof(object), typeof(BindingCondition),
                propertyChanged: (b, o, n) => trigger.Evaluate(b));
            target.SetBinding(bound, Binding);
        }

        internal override void Detach(BindableObject target)
        {
            target.RemoveBinding(bound);
            target.ClearValue(bound);
        }

        internal override bool IsTrue(BindableObject target)
        {
            if (bound == null)
                return false;
            var v = target.GetValue(bound);
            return Equals(v, Value) || v != null && Value != null && TypeConversion.TryConvert(Value, v.GetType(), out var c) && Equals(v, c);
        }
    }

    internal sealed class TriggerList : Collection<TriggerBase>
    {
        readonly BindableObject owner;

        public TriggerList(BindableObject owner) => this.owner = owner;

        protected override void InsertItem(int index, TriggerBase item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach(owner);
            base.RemoveItem(index);
        }
    }

    // Visual states are stored, not run.
    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement),
            defaultValueCreator: b => new VisualStateGroupList());

        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
    }

    public class VisualStateGroupList : Collection<VisualStateGroup> { }

    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    public sealed class VisualState
    {
        public string Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }
}
