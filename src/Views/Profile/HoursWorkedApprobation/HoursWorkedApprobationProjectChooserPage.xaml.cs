/*
 * Shows the given projects through a bound view model and, when one is tapped, opens its approval
 * page modally. The view model's item sources are refreshed each time the page appears, and a flag
 * ignores further taps while a push is in progress.
 */
using System;
using Pelberia.Mobile.ViewModels.Profile.HoursWorkedConfirmation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.HoursWorkedApprobation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursWorkedApprobationProjectChooserPage : ContentPage
    {
        private readonly HoursWorkedApprobationProjectChooserViewModel viewModel;

        /// <summary>
        /// Set while a modal push is awaited, so that quick repeated taps open only one page.
        /// </summary>
        private bool isTapped;

        public HoursWorkedApprobationProjectChooserPage(
            HoursWorkedApprobationProjectModel[] projects)
        {
            InitializeComponent();

            viewModel = new HoursWorkedApprobationProjectChooserViewModel(projects);

            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            // Also runs when the page reappears after the modal page closes.
            viewModel.ItemsSourcesRefresh();
        }

        private async void ProjectItemView_ItemTapped(
            object sender,
            Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // If the tapped data is not a project model, nothing is pushed and the flag is still
            // cleared below.
            var item = e.ItemData as HoursWorkedApprobationProjectModel;

            if (item != null)
            {
                await Navigation.PushModalAsync(
                    new HoursWorkedApprobationPage(
                        item.Id,
                        item.WorkOrder),
                    true);
            }

            isTapped = false;
        }
    }
}
