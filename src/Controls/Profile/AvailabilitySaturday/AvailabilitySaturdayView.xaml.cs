/*
 * Shows a yes/no availability prompt for a selected date and reports whether the answer was saved.
 * The constructor builds a StatusAvailabilitySaturdayViewModel for the date, gives it the calendar
 * page and binds it. Each button click passes its answer to SendAnswer, which calls the view
 * model's SendAnswer and shows a success or error alert on the app's main page.
 */
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Views.Profile;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Profile.AvailabilitySaturday
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilitySaturdayView : ContentView
    {
        private readonly StatusAvailabilitySaturdayViewModel viewModel;
        /// <summary>
        /// Set while a click is being handled, so a second click that arrives during that time is
        /// ignored.
        /// </summary>
        private bool isTapped;

        public AvailabilitySaturdayView(DateTime selectedDate, Views.Profile.Calendar.CalendarPage calendarPage)
        {
            InitializeComponent();

            this.viewModel = new StatusAvailabilitySaturdayViewModel(selectedDate);
            this.viewModel.CalendarPage = calendarPage;
            this.BindingContext = viewModel;
        }

        void ButtonNo_Clicked(object sender, EventArgs e)
        {
            if (this.isTapped) return;
            this.isTapped = true;
            this.SendAnswer(false);

            this.isTapped = false;
        }

        void ButtonYes_Clicked(object sender, EventArgs e)
        {
            if (this.isTapped) return;
            this.isTapped = true;
            this.SendAnswer(true);

            this.isTapped = false;
        }

        async void SendAnswer(bool answer)
        {
            // A true result means the view model saved the answer; false leads to the cannot-save
            // alert.
            if (this.viewModel.SendAnswer(answer))
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Success, Properties.Resources.SavedSuccessfully, Properties.Resources.Ok);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation, Properties.Resources.Ok);
            }
        }
    }
}
