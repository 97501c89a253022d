// Stand-in for UXDivers.Grial: tab and video views that hold their values, gradients, the Effects attached properties, Translate, the orientation service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    public enum BorderStyle { None, Rect, RoundRect, Underline, Default }

    public enum TabStripPlacement { Top, Bottom }

    public class BooleanToObjectConverter<T> : IValueConverter
    {
        public T TrueValue { get; set; }
        public T FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? TrueValue : FalseValue;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, TrueValue);
    }

    public class GradientColor
    {
        public Color Color { get; set; }
        public double Opacity { get; set; } = 1;
        public double Position { get; set; }
    }

    [ContentProperty("Colors")]
    public class LinearGradient
    {
        public double Angle { get; set; }
        public IList<GradientColor> Colors { get; } = new List<GradientColor>();
    }

    /// <summary>
    /// These attached properties only store their values on the view; nothing applies safe-area
    /// padding, corner rounding or a gradient, as Grial's effects do when the view is rendered.
    /// </summary>
    public static class Effects
    {
        public static readonly BindableProperty ApplyIOSSafeAreaAsPaddingProperty = BindableProperty.CreateAttached("ApplyIOSSafeAreaAsPadding", typeof(string), typeof(Effects));
        public static readonly BindableProperty IOSSafeAreaBottomSizeProperty = BindableProperty.CreateAttached("IOSSafeAreaBottomSize", typeof(double), typeof(Effects));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached("CornerRadius", typeof(double), typeof(Effects));
        public static readonly BindableProperty BackgroundGradientProperty = BindableProperty.CreateAttached("BackgroundGradient", typeof(LinearGradient), typeof(Effects));

        public static string GetApplyIOSSafeAreaAsPadding(BindableObject view) => (string)view.GetValue(ApplyIOSSafeAreaAsPaddingProperty);
        public static void SetApplyIOSSafeAreaAsPadding(BindableObject view, string value) => view.SetValue(ApplyIOSSafeAreaAsPaddingProperty, value);
        public static double GetIOSSafeAreaBottomSize(BindableObject view) => (double)view.GetValue(IOSSafeAreaBottomSizeProperty);
        public static void SetIOSSafeAreaBottomSize(BindableObject view, double value) => view.SetValue(IOSSafeAreaBottomSizeProperty, value);
        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);
        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);
    }

    /// <summary>
    /// Holds its settings and nothing more: no tab strip is drawn, no tab is switched and no
    /// transition is animated, unlike Grial's tab control.
    /// </summary>
    public class TabControl : ContentView
    {
        public static readonly BindableProperty AnimateTransitionProperty = BindableProperty.Create(nameof(AnimateTransition), typeof(bool), typeof(TabControl), true);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabControl));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty TextColorSelectedProperty = BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty TabContentBackgroundColorProperty = BindableProperty.Create(nameof(TabContentBackgroundColor), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty TabStripBackgroundColorProperty = BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabControl), Color.Default);
        public static readonly BindableProperty TabStripHeightProperty = BindableProperty.Create(nameof(TabStripHeight), typeof(double), typeof(TabControl));
        public static readonly BindableProperty TabStripPlacementProperty = BindableProperty.Create(nameof(TabStripPlacement), typeof(TabStripPlacement), typeof(TabControl));
        public static readonly BindableProperty TabStripStyleProperty = BindableProperty.Create(nameof(TabStripStyle), typeof(Style), typeof(TabControl));
        public static readonly BindableProperty TabItemStyleProperty = BindableProperty.Create(nameof(TabItemStyle), typeof(Style), typeof(TabControl));
        public static readonly BindableProperty TabItemControlTemplateProperty = BindableProperty.Create(nameof(TabItemControlTemplate), typeof(ControlTemplate), typeof(TabControl));

        public bool AnimateTransition { get => (bool)GetValue(AnimateTransitionProperty); set => SetValue(AnimateTransitionProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color TextColorSelected { get => (Color)GetValue(TextColorSelectedProperty); set => SetValue(TextColorSelectedProperty, value); }
        public Color TabContentBackgroundColor { get => (Color)GetValue(TabContentBackgroundColorProperty); set => SetValue(TabContentBackgroundColorProperty, value); }
        public Color TabStripBackgroundColor { get => (Color)GetValue(TabStripBackgroundColorProperty); set => SetValue(TabStripBackgroundColorProperty, value); }
        public double TabStripHeight { get => (double)GetValue(TabStripHeightProperty); set => SetValue(TabStripHeightProperty, value); }
        public TabStripPlacement TabStripPlacement { get => (TabStripPlacement)GetValue(TabStripPlacementProperty); set => SetValue(TabStripPlacementProperty, value); }
        public Style TabStripStyle { get => (Style)GetValue(TabStripStyleProperty); set => SetValue(TabStripStyleProperty, value); }
        public Style TabItemStyle { get => (Style)GetValue(TabItemStyleProperty); set => SetValue(TabItemStyleProperty, value); }
        public ControlTemplate TabItemControlTemplate { get => (ControlTemplate)GetValue(TabItemControlTemplateProperty); set => SetValue(TabItemControlTemplateProperty, value); }
    }

    /// <summary>
    /// Holds text, icon and badge settings, but no header, icon or badge is drawn from them, unlike
    /// Grial's tab item.
    /// </summary>
    public class TabItem : ContentView
    {
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabItem));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty TextColorSelectedProperty = BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty IconTextColorProperty = BindableProperty.Create(nameof(IconTextColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty IconTextColorSelectedProperty = BindableProperty.Create(nameof(IconTextColorSelected), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty IconTextFontFamilyProperty = BindableProperty.Create(nameof(IconTextFontFamily), typeof(string), typeof(TabItem));
        public static readonly BindableProperty IconTextFontSizeProperty = BindableProperty.Create(nameof(IconTextFontSize), typeof(double), typeof(TabItem));
        public static readonly BindableProperty BadgeBackgroundColorProperty = BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(TabItem), Color.Default);

        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color TextColorSelected { get => (Color)GetValue(TextColorSelectedProperty); set => SetValue(TextColorSelectedProperty, value); }
        public Color IconTextColor { get => (Color)GetValue(IconTextColorProperty); set => SetValue(IconTextColorProperty, value); }
        public Color IconTextColorSelected { get => (Color)GetValue(IconTextColorSelectedProperty); set => SetValue(IconTextColorSelectedProperty, value); }
        public string IconTextFontFamily { get => (string)GetValue(IconTextFontFamilyProperty); set => SetValue(IconTextFontFamilyProperty, value); }
        public double IconTextFontSize { get => (double)GetValue(IconTextFontSizeProperty); set => SetValue(IconTextFontSizeProperty, value); }
        public Color BadgeBackgroundColor { get => (Color)GetValue(BadgeBackgroundColorProperty); set => SetValue(BadgeBackgroundColorProperty, value); }
        public Color BadgeTextColor { get => (Color)GetValue(BadgeTextColorProperty); set => SetValue(BadgeTextColorProperty, value); }
    }

    // Plays nothing: holds its settings, position and duration; ToggleFullScreen flips IsFullScreen; SendEnded and SendError raise what the end of the video or a failed load would.
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(VideoPlayer));
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(VideoPlayer));
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer));
        public static readonly BindableProperty IsMutedProperty = BindableProperty.Create(nameof(IsMuted), typeof(bool), typeof(VideoPlayer));
        public static readonly BindableProperty RepeatProperty = BindableProperty.Create(nameof(Repeat), typeof(bool), typeof(VideoPlayer));
        public static readonly BindableProperty IsFullScreenProperty = BindableProperty.Create(nameof(IsFullScreen), typeof(bool), typeof(VideoPlayer));
        public static readonly BindableProperty LoadingSpinnerColorProperty = BindableProperty.Create(nameof(LoadingSpinnerColor), typeof(Color), typeof(VideoPlayer), Color.Default);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(VideoPlayer), default(TimeSpan), BindingMode.TwoWay);
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(TimeSpan), typeof(VideoPlayer));
        public static readonly BindableProperty SkinTemplateProperty = BindableProperty.Create(nameof(SkinTemplate), typeof(ControlTemplate), typeof(VideoPlayer));
        public static readonly BindableProperty ErrorTemplateProperty = BindableProperty.Create(nameof(ErrorTemplate), typeof(ControlTemplate), typeof(VideoPlayer));

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool IsMuted { get => (bool)GetValue(IsMutedProperty); set => SetValue(IsMutedProperty, value); }
        public bool Repeat { get => (bool)GetValue(RepeatProperty); set => SetValue(RepeatProperty, value); }
        public bool IsFullScreen => (bool)GetValue(IsFullScreenProperty);
        public Color LoadingSpinnerColor { get => (Color)GetValue(LoadingSpinnerColorProperty); set => SetValue(LoadingSpinnerColorProperty, value); }
        /// <summary>
        /// Position moves only when it is set: no playback advances it. Duration stays at its
        /// default unless set, whereas a player reads it from the loaded media.
        /// </summary>
        public TimeSpan Position { get => (TimeSpan)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public TimeSpan Duration { get => (TimeSpan)GetValue(DurationProperty); set => SetValue(DurationProperty, value); }
        public ControlTemplate SkinTemplate { get => (ControlTemplate)GetValue(SkinTemplateProperty); set => SetValue(SkinTemplateProperty, value); }
        public ControlTemplate ErrorTemplate { get => (ControlTemplate)GetValue(ErrorTemplateProperty); set => SetValue(ErrorTemplateProperty, value); }

        public event EventHandler Ended;
        public event EventHandler<VideoPlayerErrorEventArgs> Error;

        public void ToggleFullScreen() => SetValue(IsFullScreenProperty, !IsFullScreen);

        public void SendEnded() => Ended?.Invoke(this, EventArgs.Empty);

        public void SendError() => Error?.Invoke(this, new VideoPlayerErrorEventArgs());
    }

    public class VideoPlayerErrorEventArgs : EventArgs { }

    public class VideoPlayerContainer : ContentView { }

    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        /// <summary>
        /// Returns the key unchanged, while Grial's extension looks up the translated text for that
        /// key.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) => Text;
    }

    public interface ITriggerAction
    {
        Task Execute();
    }

    public interface IDeviceOrientationServiceLocator
    {
        IDeviceOrientationService Service { get; }
    }

    public interface IDeviceOrientationService
    {
        bool IsLandscape { get; }
        event EventHandler OrientationChanged;
    }

    // What the host registers in DependencyService (Grial's platform part does it on a phone); SetLandscape turns the device.
    public class DeviceOrientationService : IDeviceOrientationServiceLocator, IDeviceOrientationService
    {
        public IDeviceOrientationService Service => this;
        public bool IsLandscape { get; private set; }
        public event EventHandler OrientationChanged;

        public void SetLandscape(bool landscape)
        {
            IsLandscape = landscape;
            OrientationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
