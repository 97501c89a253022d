/*
 * Code-behind for a view listing worked-hours entries for one date and opening the detail of a
 * tapped entry. The constructor builds a view model for that date, gives it the calendar page and
 * binds it. The two tap handlers switch between list and detail through that view model and share
 * the isTapped flag.
 */
using System;
using Pelberia.Mobile.Models.HoursWorkConfirmation;
using Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Views.Profile.Calendar;

namespace Pelberia.Mobile.Controls.Profile.HoursWorkedConfirmation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursWorkedConfirmationView : ContentView
    {
        private readonly HoursWorkedConfirmationViewModel viewModel;
        bool isTapped;

        public HoursWorkedConfirmationView(DateTime selectedDate,CalendarPage calendarPage)
        {
            InitializeComponent();
            projectListView.ItemTemplate = CreateProjectItemTemplate();
            
                viewModel = new HoursWorkedConfirmationViewModel(null,selectedDate);
                viewModel.CalendarPage = calendarPage;

                BindingContext = viewModel;


        }

        private void Back_OnTapped(object sender, EventArgs e)
        {
            // The flag is set and cleared within the same call, so it only turns away a tap that
            // arrives while a handler is still running.
            if (isTapped) return;

            isTapped = true;
            viewModel.ShowList = true;
            isTapped = false;
        }

        private void ProjectItemView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped) return;

            isTapped = true;
            // Items that are not a HoursWorkedModel are ignored, and the flag is still cleared.
            if (e.ItemData is HoursWorkedModel item)
            {
                viewModel.LoadHoursWorkedConfirmation(item);
            }

            isTapped = false;
        }
    }
}
