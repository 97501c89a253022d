/*
 * Asks, as a modal page, whether a site is open on a given Saturday; either answer button sends
 * the answer through the API client, then closes the modal.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.Views.Profile.SiteOpen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusSiteOpenSaturdayPage : ContentPage
    {
        private readonly StatusSiteOpenSaturdayViewModel viewModel;

        /// <summary>
        /// Set while an answer is sent and the modal closes, so extra taps in that window are
        /// ignored.
        /// </summary>
        private bool isTapped;

        public StatusSiteOpenSaturdayPage(SiteOpenSaturdayModel site, bool isExpired = false)
        {
            InitializeComponent();

            viewModel = new StatusSiteOpenSaturdayViewModel(site, isExpired);

            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            // Reloads the bound state each time the page is shown.
            viewModel.RefreshModel();
        }

        private async void ButtonNo_Clicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            SendAnswer(false);

            await Navigation.PopModalAsync();

            isTapped = false;
        }

        private async void ButtonYes_Clicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            SendAnswer(true);

            await Navigation.PopModalAsync();

            isTapped = false;
        }

        private void SendAnswer(bool answer)
        {
            // Keyed by project code, region and the Saturday's date without its time; the returned
            // Data is discarded.
            _ = App.DranoLixApiClient.UpsertSiteOpenSaturday(answer, viewModel.Site.ProjectCode, viewModel.SaturdayDate.Date, viewModel.Site.Region).Data;
        }
    }
}
