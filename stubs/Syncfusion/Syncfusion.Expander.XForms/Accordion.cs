// Stand-in for Syncfusion.Expander.XForms: an accordion is a layout of items, each holding its header and content views.
using Xamarin.Forms;

namespace Syncfusion.XForms.Accordion
{
    public enum ExpandMode { Single, SingleOrNone, Multiple, MultipleOrNone }

    public enum DynamicSizeMode { None, Content, Header, Both }

    public class SfAccordion : Layout<View>
    {
        /// <summary>
        /// ExpandMode and DynamicSizeMode are only stored: no item here is ever expanded, collapsed
        /// or resized, whereas Syncfusion's accordion opens and closes its items by them.
        /// </summary>
        public static readonly BindableProperty ExpandModeProperty = BindableProperty.Create(nameof(ExpandMode), typeof(ExpandMode), typeof(SfAccordion));
        public static readonly BindableProperty DynamicSizeModeProperty = BindableProperty.Create(nameof(DynamicSizeMode), typeof(DynamicSizeMode), typeof(SfAccordion));

        public ExpandMode ExpandMode { get => (ExpandMode)GetValue(ExpandModeProperty); set => SetValue(ExpandModeProperty, value); }
        public DynamicSizeMode DynamicSizeMode { get => (DynamicSizeMode)GetValue(DynamicSizeModeProperty); set => SetValue(DynamicSizeModeProperty, value); }
    }

    public class AccordionItem : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(AccordionItem), propertyChanged: Tree.Adopt);
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(AccordionItem), Color.Default);
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(AccordionItem), Color.Default);

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
    }
}
