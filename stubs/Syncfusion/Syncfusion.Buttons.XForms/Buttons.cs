// Stand-in for Syncfusion.Buttons.XForms: buttons, check boxes, radio buttons, switch and chips holding their values;
// SendClicked is a tap (toggle buttons change state, StateChanged follows), SfSwitch.SendToggled a flick, SfChipGroup.SendChipClicked a chip tap.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum Alignment { Start, Top, End, Bottom, Left, Right }

    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }

    public enum VisualType { Default, Material, Cupertino }

    public enum SfChipsType { Input, Choice, Filter, Action }

    [ContentProperty("Content")]
    public class SfButton : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton));
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SfButton));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(SfButton));
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfButton), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfButton));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfButton));
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(SfButton));
        public static readonly BindableProperty AlignSelfProperty = BindableProperty.Create(nameof(AlignSelf), typeof(FlexAlignSelf), typeof(SfButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfButton));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public FlexAlignSelf AlignSelf { get => (FlexAlignSelf)GetValue(AlignSelfProperty); set => SetValue(AlignSelfProperty, value); }
        /// <summary>
        /// Only stored: this button has no Command, so a tap runs nothing with the parameter,
        /// whereas Syncfusion's button executes its Command with it.
        /// </summary>
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler Clicked;

        // A tap: nothing when disabled, otherwise OnTapped then Clicked.
        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            OnTapped();
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTapped() { }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public bool? IsChecked { get; internal set; }
    }

    public class ToggleButton : SfButton
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ToggleButton)b).OnStateChanged((bool?)n));
        public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);
        public static readonly BindableProperty UncheckedColorProperty = BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(ToggleButton));

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color CheckedColor { get => (Color)GetValue(CheckedColorProperty); set => SetValue(CheckedColorProperty, value); }
        public Color UncheckedColor { get => (Color)GetValue(UncheckedColorProperty); set => SetValue(UncheckedColorProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        protected override void OnTapped() => IsChecked = IsChecked != true;

        protected virtual void OnStateChanged(bool? isChecked) => StateChanged?.Invoke(this, new StateChangedEventArgs { IsChecked = isChecked });
    }

    public class SfCheckBox : ToggleButton
    {
        public static new readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(SfCheckBox));

        public new double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class SfRadioGroupKey { }

    // Radio buttons of one SfRadioGroup (or of one GroupKey) are exclusive: checking one unchecks the others.
    public class SfRadioButton : ToggleButton
    {
        public static readonly BindableProperty GroupKeyProperty = BindableProperty.Create(nameof(GroupKey), typeof(SfRadioGroupKey), typeof(SfRadioButton));

        public SfRadioGroupKey GroupKey { get => (SfRadioGroupKey)GetValue(GroupKeyProperty); set => SetValue(GroupKeyProperty, value); }

        protected override void OnTapped() => IsChecked = true;

        protected override void OnStateChanged(bool? isChecked)
        {
            // Only siblings in the same parent layout are unchecked, so buttons sharing a GroupKey
            // but sitting in different layouts can be checked together, unlike Syncfusion, where a
            // GroupKey groups buttons across layouts.
            if (isChecked == true && Parent is Layout<View> group)
                foreach (var child in group.Children)
                    if (child is SfRadioButton other && other != this && (group is SfRadioGroup || other.GroupKey == GroupKey && GroupKey != null))
                        other.IsChecked = false;
            base.OnStateChanged(isChecked);
        }
    }

    public class SfRadioGroup : StackLayout { }

    public class SwitchStateChangingEventArgs : EventArgs
    {
        public bool? NewValue { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
        public bool? NewValue { get; internal set; }
    }

    /// <summary>
    /// IsBusy and VisualType are only stored; no busy indicator or visual style is shown, as
    /// Syncfusion's switch shows them.
    /// </summary>
    public class SfSwitch : ContentView
    {
        public static readonly BindableProperty IsOnProperty = BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfSwitch)b).StateChanged?.Invoke(b, new SwitchStateChangedEventArgs { NewValue = (bool?)n }));
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfSwitch));
        public static readonly BindableProperty VisualTypeProperty = BindableProperty.Create(nameof(VisualType), typeof(VisualType), typeof(SfSwitch));

        public bool? IsOn { get => (bool?)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public VisualType VisualType { get => (VisualType)GetValue(VisualTypeProperty); set => SetValue(VisualTypeProperty, value); }

        public event EventHandler<SwitchStateChangingEventArgs> StateChanging;
        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        // A flick: StateChanging with the new state, then (unless cancelled) IsOn takes it and StateChanged follows.
        public void SendToggled()
        {
            if (!IsEnabled)
                return;
            var args = new SwitchStateChangingEventArgs { NewValue = IsOn != true };
            StateChanging?.Invoke(this, args);
            if (!args.Cancel)
                IsOn = args.NewValue;
        }
    }

    public class SfChip : SfButton
    {
        public static readonly BindableProperty ShowCloseButtonProperty = BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(SfChip));
        public static readonly BindableProperty ShowSelectionIndicatorProperty = BindableProperty.Create(nameof(ShowSelectionIndicator), typeof(bool), typeof(SfChip));
        public static readonly BindableProperty CloseButtonColorProperty = BindableProperty.Create(nameof(CloseButtonColor), typeof(Color), typeof(SfChip), Color.Default);
        public static readonly BindableProperty ImageAlignmentProperty = BindableProperty.Create(nameof(ImageAlignment), typeof(Alignment), typeof(SfChip));

        public bool ShowCloseButton { get => (bool)GetValue(ShowCloseButtonProperty); set => SetValue(ShowCloseButtonProperty, value); }
        public bool ShowSelectionIndicator { get => (bool)GetValue(ShowSelectionIndicatorProperty); set => SetValue(ShowSelectionIndicatorProperty, value); }
        public Color CloseButtonColor { get => (Color)GetValue(CloseButtonColorProperty); set => SetValue(CloseButtonColorProperty, value); }
        public Alignment ImageAlignment { get => (Alignment)GetValue(ImageAlignmentProperty); set => SetValue(ImageAlignmentProperty, value); }
    }

    public class SfChipGroup : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay);
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfChipGroup));
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(SfChipsType), typeof(SfChipGroup));
        public static readonly BindableProperty ChipPaddingProperty = BindableProperty.Create(nameof(ChipPadding), typeof(Thickness), typeof(SfChipGroup));
        public static readonly BindableProperty ChipLayoutProperty = BindableProperty.Create(nameof(ChipLayout), typeof(Layout<View>), typeof(SfChipGroup), propertyChanged: Tree.Adopt);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public SfChipsType Type { get => (SfChipsType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public Thickness ChipPadding { get => (Thickness)GetValue(ChipPaddingProperty); set => SetValue(ChipPaddingProperty, value); }
        public Layout<View> ChipLayout { get => (Layout<View>)GetValue(ChipLayoutProperty); set => SetValue(ChipLayoutProperty, value); }

        public event EventHandler ChipClicked;

        // A tap on the chip of an item: it becomes SelectedItem, and ChipClicked is raised with the item as sender (no chip views are built).
        public void SendChipClicked(object item)
        {
            // Sets SelectedItem for every Type, Action included, whereas Syncfusion's Action chips
            // run a command and select nothing.
            SelectedItem = item;
            ChipClicked?.Invoke(item, EventArgs.Empty);
        }
    }
}
