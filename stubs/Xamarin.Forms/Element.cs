// Stand-in for Xamarin.Forms: the element tree (parent, logical children, binding context flow, resources lookup, styles, name scopes).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        Element parent;
        internal readonly List<Element> children = new List<Element>();
        internal ResourceDictionary resources;
        internal Element templateOwner;
        Style implicitStyle;

        public string AutomationId { get; set; }
        public string StyleId { get; set; }
        public IList<Effect> Effects { get; } = new List<Effect>();

        public Element Parent
        {
            get => parent;
            // In this stub the setter raises no PropertyChanging or PropertyChanged and calls no
            // OnParentSet, unlike Xamarin.Forms. Clearing the parent also keeps the inherited
            // binding context, where Xamarin.Forms resets it to null. The stub also adds the
            // element to the new parent's children list, which Xamarin.Forms' setter does not do.
            set
            {
                if (parent == value)
                    return;
                parent?.children.Remove(this);
                parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                    SetInheritedBindingContext(this, value.BindingContext);
                }
                TreeChanged();
            }
        }

        internal Element TemplatedParent
        {
            get
            {
                for (var e = this; e != null; e = e.parent)
                    if (e.templateOwner != null)
                        return e.templateOwner;
                return null;
            }
        }

        /// <summary>
        /// With no name scope on this element or any ancestor, this stub returns null.
        /// Xamarin.Forms throws InvalidOperationException instead.
        /// </summary>
        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e.parent)
                if (NameScope.GetNameScope(e) is INameScope scope)
                    return scope.FindByName(name);
            return null;
        }

        public void SetDynamicResource(BindableProperty property, string key) => SetDynamicResource(property, key, false);

        // Lookup used by StaticResource/DynamicResource: this element's resources up the parents, then Application.Current.Resources.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool TryFindResource(string key, out object value) => FindResource(this, key, out value);

        internal static bool FindResource(BindableObject target, string key, out object value)
        {
            Element last = null;
            for (var e = target as Element; e != null; last = e, e = e.parent)
                if (e.resources != null && e.resources.TryGetValue(key, out value))
                    return true;
            value = null;
            var app = Application.Current;
            return app != null && !(last is Application) && app.resources != null && app.resources.TryGetValue(key, out value);
        }

        internal ResourceDictionary GetResources()
        {
            if (resources == null)
                SetResources(new ResourceDictionary());
            return resources;
        }

        internal void SetResources(ResourceDictionary value)
        {
            if (resources != null)
                resources.ValuesChanged -= TreeChanged;
            resources = value;
            if (value != null)
                value.ValuesChanged += TreeChanged;
            TreeChanged();
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var c in children.ToArray())
                SetInheritedBindingContext(c, BindingContext);
            base.OnBindingContextChanged();
        }

        // Re-resolves what depends on the position in the tree: dynamic resources, implicit styles, relative and template bindings.
        internal void TreeChanged()
        {
            RefreshDynamic();
            ApplyImplicitStyle();
            ReapplyTreeBindings();
            foreach (var c in children.ToArray())
                c.TreeChanged();
        }

        internal virtual BindableProperty StyleProperty_ => null;

        void ApplyImplicitStyle()
        {
            if (StyleProperty_ == null)
                return;
            Style found = null;
            if (GetValue(StyleProperty_) == null)
                for (var t = GetType(); t != null && found == null; t = t.BaseType)
                    if (FindResource(this, t.FullName, out var v) && v is Style s && (t == GetType() || s.ApplyToDerivedTypes))
                        found = s;
            if (found == implicitStyle)
                return;
            implicitStyle?.Unapply(this);
            implicitStyle = found;
            found?.Apply(this);
        }

        internal static void StyleChanged(BindableObject b, object oldValue, object newValue)
        {
            var e = (Element)b;
            e.implicitStyle?.Unapply(e);
            e.implicitStyle = null;
            (oldValue as Style)?.Unapply(e);
            (newValue as Style)?.Apply(e);
            e.ApplyImplicitStyle();
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    public class NavigableElement : Element
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), propertyChanged: StyleChanged);

        internal override BindableProperty StyleProperty_ => StyleProperty;

        public Style Style
        {
            get => (Style)GetValue(StyleProperty);
            set => SetValue(StyleProperty, value);
        }

        /// <summary>
        /// This stub makes a new proxy on every read. Xamarin.Forms keeps one proxy per element.
        /// </summary>
        public INavigation Navigation => new NavigationProxy(this);
    }

    public abstract class Behavior : BindableObject
    {
        protected internal virtual void OnAttachedTo(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected internal override void OnAttachedTo(BindableObject bindable) => OnAttachedTo((T)bindable);

        protected virtual void OnAttachedTo(T bindable) { }
    }

    public class VisualElement : NavigableElement
    {
        private ObservableCollection<Behavior> behaviors;

        /// <summary>
        /// In this stub, removing or replacing a behavior calls nothing on it. Xamarin.Forms
        /// detaches it through OnDetachingFrom, which this stub's Behavior does not have.
        /// </summary>
        public IList<Behavior> Behaviors
        {
            get
            {
                if (behaviors == null)
                {
                    behaviors = new ObservableCollection<Behavior>();
                    behaviors.CollectionChanged += (s, e) => { foreach (Behavior b in e.NewItems ?? new Behavior[0]) b.OnAttachedTo(this); };
                }
                return behaviors;
            }
        }

        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), .5);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement));
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement));
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement));
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleXProperty = BindableProperty.Create(nameof(ScaleX), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleYProperty = BindableProperty.Create(nameof(ScaleY), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement));
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement));
        public static readonly BindableProperty VisualProperty = BindableProperty.Create(nameof(Visual), typeof(IVisual), typeof(VisualElement), VisualMarker.Default);
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement));

        TriggerList triggers;

        public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double ScaleX { get => (double)GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
        public double ScaleY { get => (double)GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        [TypeConverter(typeof(VisualTypeConverter))]
        public IVisual Visual { get => (IVisual)GetValue(VisualProperty); set => SetValue(VisualProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        // Nothing is measured: the bounds stay what LayoutTo last set.
        public Rectangle Bounds { get; internal set; } = new Rectangle(0, 0, -1, -1);
        public double X => Bounds.X;
        public double Y => Bounds.Y;
        public double Width => Bounds.Width;
        public double Height => Bounds.Height;

        public ResourceDictionary Resources { get => GetResources(); set => SetResources(value); }

        public IList<TriggerBase> Triggers => triggers ??= new TriggerList(this);

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        // Focus and Unfocus play the platform's part: they set IsFocused and raise Focused/Unfocused.
        public bool Focus()
        {
            if (!IsFocused)
            {
                SetValue(IsFocusedProperty, true);
                Focused?.Invoke(this, new FocusEventArgs(this, true));
            }
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused)
                return;
            SetValue(IsFocusedProperty, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public bool IsFocused { get; }
        public VisualElement VisualElement { get; }
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View));

        IList<IGestureRecognizer> gestures;

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers => gestures ??= new ChildList<IGestureRecognizer>(this);
    }

    public class GestureElement : Element
    {
        IList<IGestureRecognizer> gestures;
        public IList<IGestureRecognizer> GestureRecognizers => gestures ??= new ChildList<IGestureRecognizer>(this);
    }

    // A collection whose items become logical children of its owner (Parent set on add, cleared on remove).
    internal class ChildList<T> : ObservableCollection<T>
    {
        readonly Element owner;

        public ChildList(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is Element e)
                e.Parent = owner;
        }

        protected override void SetItem(int index, T item)
        {
            Release(this[index]);
            base.SetItem(index, item);
            if (item is Element e)
                e.Parent = owner;
        }

        protected override void RemoveItem(int index)
        {
            Release(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                Release(item);
            base.ClearItems();
        }

        void Release(T item)
        {
            if (item is Element e && e.Parent == owner)
                e.Parent = null;
        }
    }

    public class Effect
    {
        internal Effect() { }
    }

    public class RoutingEffect : Effect
    {
        /// <summary>
        /// The effectId is ignored in this stub. Xamarin.Forms resolves the platform effect
        /// registered under that id.
        /// </summary>
        protected RoutingEffect(string effectId) { }
    }

    public class Brush
    {
        public Color Color { get; set; }
        public static implicit operator Brush(Color color) => new Brush { Color = color };
    }

    public interface IVisual { }

    public static class VisualMarker
    {
        sealed class Marker : IVisual { }
        public static IVisual Default { get; } = new Marker();
        public static IVisual Material { get; } = new Marker();
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope));
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;
        /// <summary>
        /// Registering a name that is already present overwrites it in this stub. Xamarin.Forms
        /// throws ArgumentException for a duplicate name.
        /// </summary>
        public void RegisterName(string name, object scopedElement) => names[name] = scopedElement;
        public void UnregisterName(string name) => names.Remove(name);
        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);
    }

    public interface IDynamicResourceHandler
    {
        void SetDynamicResource(BindableProperty property, string key);
    }

    public class DynamicResource
    {
        public DynamicResource(string key) => Key = key;
        public string Key { get; }
    }

    public class EventArg<T> : EventArgs
    {
        public EventArg(T data) => Data = data;
        public T Data { get; }
    }

    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
