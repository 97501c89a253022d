/*
 * Builds the page from its compiled XAML, then makes a ScheduleViewModel for the given dispatch
 * and date the page's binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Schedule
{
    // Dernière affectation d'un travailleur (depuis la liste des travailleurs).
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePage : ContentPage
    {
        public SchedulePage(DispatchModel dispatch, DateTime date)
        {
            InitializeComponent();
            BindingContext = new ScheduleViewModel(dispatch, date);
        }
    }
}
