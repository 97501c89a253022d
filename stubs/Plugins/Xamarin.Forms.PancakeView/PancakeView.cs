// Stand-in for Xamarin.Forms.PancakeView: a content view holding its corner radius, border and shadow; the border and shadow markup extensions.
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// The stub only stores these values; the library's PancakeView draws the rounded corners,
    /// border and shadow that they describe.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView));
        public static readonly BindableProperty BorderProperty = BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView));
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(ShadowMarkupExtension), typeof(PancakeView));

        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Border Border { get => (Border)GetValue(BorderProperty); set => SetValue(BorderProperty, value); }
        public ShadowMarkupExtension Shadow { get => (ShadowMarkupExtension)GetValue(ShadowProperty); set => SetValue(ShadowProperty, value); }
    }

    // Also a markup extension: the XAML writes {pancakeView:Border Color=..., Thickness=...}.
    public class Border : BindableObject, IMarkupExtension<Border>
    {
        public Color Color { get; set; }
        public int Thickness { get; set; }

        public Border ProvideValue(System.IServiceProvider serviceProvider) => this;
        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => this;
    }

    public class BorderMarkupExtension : BindableObject, IMarkupExtension<Border>
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BorderMarkupExtension), Color.Default);
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(int), typeof(BorderMarkupExtension));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public int Thickness { get => (int)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }

        public Border ProvideValue(System.IServiceProvider serviceProvider) => new Border { Color = Color, Thickness = Thickness };
        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    // The shadow a PancakeView holds is the extension itself (DisplayTabShadowMenuConverter hands one to a binding).
    public class ShadowMarkupExtension : BindableObject, IMarkupExtension<ShadowMarkupExtension>
    {
        public float BlurRadius { get; set; }
        public float Opacity { get; set; }

        public ShadowMarkupExtension ProvideValue(System.IServiceProvider serviceProvider) => this;
        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => this;
    }
}
