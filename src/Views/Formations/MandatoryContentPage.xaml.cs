/*
 * Displays a view model's mandatory content list, reloading it whenever the page appears or is
 * pulled to refresh. Tapping an item looks up its training's parent category through the app's API
 * client and opens a modal detail page for it.
 */
using Pelberia.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;

namespace Pelberia.Mobile.Views.Formations
{
    public partial class MandatoryContentPage : ContentPage
    {
        private readonly MandatoryContentViewModel viewModel;
        /// <summary>
        /// True while a tap is being handled, so a second tap before the modal push completes
        /// returns at once.
        /// </summary>
        private bool isTapped;

        public MandatoryContentPage()
        {
            this.InitializeComponent();
            this.viewModel = new MandatoryContentViewModel();

            this.BindingContext = this.viewModel;
        }

        protected override void OnAppearing()
        {
            ((this.BindingContext as MandatoryContentViewModel)).ItemsSourcesRefresh();
        }

        private void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            this.pullToRefresh.IsRefreshing = true;
            ((this.BindingContext as MandatoryContentViewModel)).ItemsSourcesRefresh();
            this.pullToRefresh.IsRefreshing = false;
        }

        private async void TrainingListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // Items that are not ContentWithTrainingModel skip navigation but still clear the
            // flag.
            var item = e.ItemData as ContentWithTrainingModel;

            if (item != null)
            {
                var trainingCategoryIdResult = App.DranoLixApiClient.GetParentCategoryIdFromTrainingId(item.TrainingId);

                // The lookup's Data is cast directly to the category passed to the detail page.
                var category = (CategoryEnum)trainingCategoryIdResult.Data;
                
                await this.Navigation.PushModalAsync(new FormationDetail(item.Id, category, true));
            }

            isTapped = false;
        }
    }
}
