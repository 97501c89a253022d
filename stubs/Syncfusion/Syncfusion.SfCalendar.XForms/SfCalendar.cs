// Stand-in for Syncfusion.SfCalendar.XForms: a calendar holding its settings; SendSelectionChanged is the user picking dates (a range gives every date in it).
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum SelectionMode { SingleSelection, MultiSelection, RangeSelection, MultiRangeSelection }

    public class SelectionChangedEventArgs : EventArgs
    {
        public IList<DateTime> DateAdded { get; internal set; }
    }

    public class MonthViewSettings : Element
    {
        public static readonly BindableProperty DateSelectionColorProperty = BindableProperty.Create(nameof(DateSelectionColor), typeof(Color), typeof(MonthViewSettings), Color.Default);

        public Color DateSelectionColor { get => (Color)GetValue(DateSelectionColorProperty); set => SetValue(DateSelectionColorProperty, value); }
    }

    public class SfCalendar : View
    {
        /// <summary>
        /// SelectionMode is only stored and does not shape the dates passed to
        /// SendSelectionChanged, whereas Syncfusion's calendar limits what the user may pick by it.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfCalendar));
        public static readonly BindableProperty MonthViewSettingsProperty = BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfCalendar), propertyChanged: Tree.Adopt);

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public MonthViewSettings MonthViewSettings { get => (MonthViewSettings)GetValue(MonthViewSettingsProperty); set => SetValue(MonthViewSettingsProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public void SendSelectionChanged(IList<DateTime> dateAdded) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { DateAdded = dateAdded });
    }
}
