/*
 * Shows a list of sites through a view model built from the given list, refreshing it each time
 * the page appears. Tapping a site opens a modal status page for it, and further taps are ignored
 * until that push finishes.
 */
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.SiteOpen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteListPage : ContentPage
    {
        public SiteListPage(List<SiteOpenSaturdayModel> sites)
        {
            this.InitializeComponent();

            this.viewModel = viewModel = new SiteChooserViewModel(sites);

            this.BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            viewModel.RefreshModel();

            base.OnAppearing();
        }

        private bool isTapped = false;
        private readonly SiteChooserViewModel viewModel;

        private async void SiteListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Taps on items that are not SiteOpenSaturdayModel are ignored.
            if (!(e.ItemData is SiteOpenSaturdayModel item))
                return;

            // The flag is cleared once PushModalAsync completes, not when the modal closes, so
            // quick double taps open only one page.
            if (isTapped) return;
            isTapped = true;

            await Navigation.PushModalAsync(new StatusSiteOpenSaturdayPage(item, false));

            isTapped = false;
        }
    }
}
