// Stand-in for Syncfusion.SfMaskedEdit.XForms: a masked entry holding its mask and text; typing sets Text, the Value follows it and ValueChanged is raised.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.MaskedEdit
{
    public class ValueChangedEventArgs : EventArgs
    {
        public object Value { get; internal set; }
    }

    public class SfMaskedEdit : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SfMaskedEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfMaskedEdit)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs { Value = n }));
        public static readonly BindableProperty MaskProperty = BindableProperty.Create(nameof(Mask), typeof(string), typeof(SfMaskedEdit));
        /// <summary>
        /// The mask is never applied: Value receives Text unchanged, while Syncfusion's control
        /// formats the input against Mask.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfMaskedEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfMaskedEdit)b).Value = n);

        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }
}
