// Stand-in for Syncfusion.SfPicker.XForms: pickers that hold their items and colours. Setting SelectedItem raises SelectionChanged;
// SfPicker.SendOkButtonClicked is the OK button (OkButtonClicked, then the dialog closes). SfDatePicker keeps its date; its footer is the app's.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode { Default, Dialog }

    public class PickerOkButtonClickedEventArgs : EventArgs { }

    public class SelectionChangedEventArgs : PickerOkButtonClickedEventArgs
    {
        public object NewValue { get; internal set; }
        public object OldValue { get; internal set; }
    }

    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPicker)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { OldValue = o, NewValue = n }));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfPicker));
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfPicker));
        /// <summary>
        /// IsOpen is only a flag here: setting it opens no popup, whereas Syncfusion's picker shows
        /// its dialog while IsOpen is true in Dialog mode.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPicker), false, BindingMode.TwoWay);
        public static readonly BindableProperty PickerModeProperty = BindableProperty.Create(nameof(PickerMode), typeof(PickerMode), typeof(SfPicker));
        public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPicker));
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SfPicker));
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty SelectedItemTextColorProperty = BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty UnSelectedItemTextColorProperty = BindableProperty.Create(nameof(UnSelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty OKButtonTextColorProperty = BindableProperty.Create(nameof(OKButtonTextColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty OKButtonBackgroundColorProperty = BindableProperty.Create(nameof(OKButtonBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty CancelButtonTextColorProperty = BindableProperty.Create(nameof(CancelButtonTextColor), typeof(Color), typeof(SfPicker), Color.Default);
        public static readonly BindableProperty CancelButtonBackgroundColorProperty = BindableProperty.Create(nameof(CancelButtonBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PickerMode PickerMode { get => (PickerMode)GetValue(PickerModeProperty); set => SetValue(PickerModeProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color SelectedItemTextColor { get => (Color)GetValue(SelectedItemTextColorProperty); set => SetValue(SelectedItemTextColorProperty, value); }
        public Color UnSelectedItemTextColor { get => (Color)GetValue(UnSelectedItemTextColorProperty); set => SetValue(UnSelectedItemTextColorProperty, value); }
        public Color OKButtonTextColor { get => (Color)GetValue(OKButtonTextColorProperty); set => SetValue(OKButtonTextColorProperty, value); }
        public Color OKButtonBackgroundColor { get => (Color)GetValue(OKButtonBackgroundColorProperty); set => SetValue(OKButtonBackgroundColorProperty, value); }
        public Color CancelButtonTextColor { get => (Color)GetValue(CancelButtonTextColorProperty); set => SetValue(CancelButtonTextColorProperty, value); }
        public Color CancelButtonBackgroundColor { get => (Color)GetValue(CancelButtonBackgroundColorProperty); set => SetValue(CancelButtonBackgroundColorProperty, value); }

        public int SelectedIndex
        {
            get => ItemsSource is System.Collections.IList list ? list.IndexOf(SelectedItem) : -1;
            set => SelectedItem = ItemsSource is System.Collections.IList list && value >= 0 && value < list.Count ? list[value] : null;
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        public void SendOkButtonClicked()
        {
            OkButtonClicked?.Invoke(this, new SelectionChangedEventArgs { OldValue = SelectedItem, NewValue = SelectedItem });
            IsOpen = false;
        }
    }
}

namespace Syncfusion.XForms.Pickers
{
    public enum PickerMode { Default, Dialog, RelativeDialog }

    public enum DateFormat { dd_MM_yyyy, dd_MMM_yyyy, M_d_yyyy, MM_dd_yyyy, yyyy_MM_dd }

    public class SfDatePicker : View
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(SfDatePicker), DateTime.Today, BindingMode.TwoWay);
        /// <summary>
        /// MinimumDate and MaximumDate are only stored, and Date is not held between them here,
        /// whereas Syncfusion's date picker offers the user only dates in that range.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(SfDatePicker), new DateTime(1900, 1, 1));
        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(SfDatePicker), new DateTime(2100, 12, 31));
        /// <summary>
        /// Format is only stored here; Syncfusion's picker orders and shows its day, month and year
        /// columns by it.
        /// </summary>
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(DateFormat), typeof(SfDatePicker));
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfDatePicker), false, BindingMode.TwoWay);
        public static readonly BindableProperty PickerModeProperty = BindableProperty.Create(nameof(PickerMode), typeof(PickerMode), typeof(SfDatePicker));
        public static readonly BindableProperty PickerHeightProperty = BindableProperty.Create(nameof(PickerHeight), typeof(double), typeof(SfDatePicker));
        public static readonly BindableProperty PickerWidthProperty = BindableProperty.Create(nameof(PickerWidth), typeof(double), typeof(SfDatePicker));
        public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfDatePicker));
        public static readonly BindableProperty FooterViewProperty = BindableProperty.Create(nameof(FooterView), typeof(View), typeof(SfDatePicker), propertyChanged: Tree.Adopt);
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SfDatePicker));
        public static readonly BindableProperty DayHeaderTextProperty = BindableProperty.Create(nameof(DayHeaderText), typeof(string), typeof(SfDatePicker));
        public static readonly BindableProperty MonthHeaderTextProperty = BindableProperty.Create(nameof(MonthHeaderText), typeof(string), typeof(SfDatePicker));
        public static readonly BindableProperty YearHeaderTextProperty = BindableProperty.Create(nameof(YearHeaderText), typeof(string), typeof(SfDatePicker));
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty ColumnHeaderTextColorProperty = BindableProperty.Create(nameof(ColumnHeaderTextColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty ColumnHeaderBackgroundColorProperty = BindableProperty.Create(nameof(ColumnHeaderBackgroundColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty SelectedItemTextColorProperty = BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty UnselectedItemTextColorProperty = BindableProperty.Create(nameof(UnselectedItemTextColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty OKButtonTextColorProperty = BindableProperty.Create(nameof(OKButtonTextColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty OKButtonBackgroundColorProperty = BindableProperty.Create(nameof(OKButtonBackgroundColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty CancelButtonTextColorProperty = BindableProperty.Create(nameof(CancelButtonTextColor), typeof(Color), typeof(SfDatePicker), Color.Default);
        public static readonly BindableProperty CancelButtonBackgroundColorProperty = BindableProperty.Create(nameof(CancelButtonBackgroundColor), typeof(Color), typeof(SfDatePicker), Color.Default);

        public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }
        public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }
        public DateFormat Format { get => (DateFormat)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PickerMode PickerMode { get => (PickerMode)GetValue(PickerModeProperty); set => SetValue(PickerModeProperty, value); }
        public double PickerHeight { get => (double)GetValue(PickerHeightProperty); set => SetValue(PickerHeightProperty, value); }
        public double PickerWidth { get => (double)GetValue(PickerWidthProperty); set => SetValue(PickerWidthProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public View FooterView { get => (View)GetValue(FooterViewProperty); set => SetValue(FooterViewProperty, value); }
        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public string DayHeaderText { get => (string)GetValue(DayHeaderTextProperty); set => SetValue(DayHeaderTextProperty, value); }
        public string MonthHeaderText { get => (string)GetValue(MonthHeaderTextProperty); set => SetValue(MonthHeaderTextProperty, value); }
        public string YearHeaderText { get => (string)GetValue(YearHeaderTextProperty); set => SetValue(YearHeaderTextProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color ColumnHeaderTextColor { get => (Color)GetValue(ColumnHeaderTextColorProperty); set => SetValue(ColumnHeaderTextColorProperty, value); }
        public Color ColumnHeaderBackgroundColor { get => (Color)GetValue(ColumnHeaderBackgroundColorProperty); set => SetValue(ColumnHeaderBackgroundColorProperty, value); }
        public Color SelectedItemTextColor { get => (Color)GetValue(SelectedItemTextColorProperty); set => SetValue(SelectedItemTextColorProperty, value); }
        public Color UnselectedItemTextColor { get => (Color)GetValue(UnselectedItemTextColorProperty); set => SetValue(UnselectedItemTextColorProperty, value); }
        public Color OKButtonTextColor { get => (Color)GetValue(OKButtonTextColorProperty); set => SetValue(OKButtonTextColorProperty, value); }
        public Color OKButtonBackgroundColor { get => (Color)GetValue(OKButtonBackgroundColorProperty); set => SetValue(OKButtonBackgroundColorProperty, value); }
        public Color CancelButtonTextColor { get => (Color)GetValue(CancelButtonTextColorProperty); set => SetValue(CancelButtonTextColorProperty, value); }
        public Color CancelButtonBackgroundColor { get => (Color)GetValue(CancelButtonBackgroundColorProperty); set => SetValue(CancelButtonBackgroundColorProperty, value); }
    }

    // Sélecteur d'heure : OkCommand/CancelCommand sont lancées par SendOkClicked/SendCancelClicked, comme les boutons du pied.
    public class SfTimePicker : View
    {
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(SfTimePicker), TimeSpan.Zero, BindingMode.TwoWay);
        /// <summary>
        /// MinuteInterval is stored, but Time is not rounded to it and no minutes are listed,
        /// whereas Syncfusion's picker offers minutes only at that step.
        /// </summary>
        public static readonly BindableProperty MinuteIntervalProperty = BindableProperty.Create(nameof(MinuteInterval), typeof(int), typeof(SfTimePicker), 1);
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfTimePicker), false, BindingMode.TwoWay);
        public static readonly BindableProperty PickerModeProperty = BindableProperty.Create(nameof(PickerMode), typeof(PickerMode), typeof(SfTimePicker));
        public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfTimePicker));
        public static readonly BindableProperty OkCommandProperty = BindableProperty.Create(nameof(OkCommand), typeof(System.Windows.Input.ICommand), typeof(SfTimePicker));
        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(nameof(CancelCommand), typeof(System.Windows.Input.ICommand), typeof(SfTimePicker));

        public TimeSpan Time { get => (TimeSpan)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
        public int MinuteInterval { get => (int)GetValue(MinuteIntervalProperty); set => SetValue(MinuteIntervalProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PickerMode PickerMode { get => (PickerMode)GetValue(PickerModeProperty); set => SetValue(PickerModeProperty, value); }
        public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
        public System.Windows.Input.ICommand OkCommand { get => (System.Windows.Input.ICommand)GetValue(OkCommandProperty); set => SetValue(OkCommandProperty, value); }
        public System.Windows.Input.ICommand CancelCommand { get => (System.Windows.Input.ICommand)GetValue(CancelCommandProperty); set => SetValue(CancelCommandProperty, value); }

        /// <summary>
        /// Unlike SfPicker.SendOkButtonClicked, these two leave IsOpen as it is unless a command
        /// clears it; in Syncfusion's dialog either footer button closes the picker.
        /// </summary>
        public void SendOkClicked() => OkCommand?.Execute(null);

        public void SendCancelClicked() => CancelCommand?.Execute(null);
    }
}
