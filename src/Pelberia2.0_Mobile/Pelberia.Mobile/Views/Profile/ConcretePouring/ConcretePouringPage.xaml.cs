using Syncfusion.SfCalendar.XForms;
using Pelberia.Mobile.Logics;
using Pelberia.Mobile.Resources;
using Pelberia.Mobile.StaticClasses;
using Pelberia.Mobile.ViewModels.Profile.ConcretePouring;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.ConcretePouring
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConcretePouringPage : ContentPage
    {
        bool shouldOpenPopup = false;

        DataTemplate CreateCalendarTemplate()
        {
            return new DataTemplate(() =>
            {
                var monthViewSettings = new MonthViewSettings();
                monthViewSettings.SetDynamicResource(MonthViewSettings.DateSelectionColorProperty, "PelberiaColor");

                var calendar = new SfCalendar();
                calendar.SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode.RangeSelection;
                calendar.SelectionChanged += SfCalendar_OnSelectionChanged;
                calendar.MonthViewSettings = monthViewSettings;
                return calendar;
            });
        }
    }
}
