/*
 * Builds a data template that creates a new Syncfusion calendar for range selection each time it
 * is used, with selection changes sent to the page's handler.
 */
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    public partial class ConcretePouringPage : ContentPage
    {
        bool shouldOpenPopup = false;

        DataTemplate CreateCalendarTemplate()
        {
            return new DataTemplate(() =>
            {
                var monthViewSettings = new MonthViewSettings();
                // A dynamic resource makes the selection colour follow "PelberiaColor" and update
                // if that resource changes.
                monthViewSettings.SetDynamicResource(MonthViewSettings.DateSelectionColorProperty, "PelberiaColor");

                var calendar = new SfCalendar();
                calendar.SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode.RangeSelection;
                // Each calendar the template creates subscribes this handler.
                calendar.SelectionChanged += SfCalendar_OnSelectionChanged;
                calendar.MonthViewSettings = monthViewSettings;
                return calendar;
            });
        }
    }
}
