/*
 * Code-behind for a ranking list page. It binds the page to a RankingViewModel, switches between a
 * monthly and an all-time mode, and filters the shown entries by a typed search value. It also
 * applies a region filter chosen in a picker. Mode and region changes go to the view model, and
 * the list then scrolls back to its first item. The search text is kept in a field that the list's
 * filter predicate reads each time the filter is refreshed.
 */
using System;
using System.Linq;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.ViewModels;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankingPage : ContentPage
    {
        private readonly RankingViewModel viewModel;

        /// <summary>
        /// The page opens in monthly mode because currentMonthMode starts true.
        /// </summary>
        private bool
            isTapped,
                currentMonthMode = true;

        private string valueSearch;

        public RankingPage()
        {
            this.InitializeComponent();
            this.rankingListView.HeaderTemplate = this.CreateRankingHeaderTemplate();
            this.rankingListView.ItemTemplate = new DataTemplate(this.LoadDataTemplate);
            this.viewModel = new RankingViewModel();
            this.BindingContext = this.viewModel;
            this.SetButtonsState();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.viewModel.ItemsSourcesRefresh();
        }

        private void ButtonState_OnClicked(object sender, EventArgs e)
        {
            this.currentMonthMode = !this.currentMonthMode;
            this.SetButtonsState();
            // SetMode receives the negated flag, so it gets true when the page has just switched
            // to all-time.
            this.viewModel.SetMode(!this.currentMonthMode);

            // Scrolling happens only when ItemsSource is a List<RankingModel> with at least one
            // item; any other source type skips it.
            var value = this.rankingListView.ItemsSource as System.Collections.Generic.List<RankingModel>;
            if (value?.Count > 0)
                this.rankingListView.ScrollTo(value[0], Syncfusion.ListView.XForms.ScrollToPosition.Start, false);
        }

        private void ComboBox_OnValueChanged(object sender, Syncfusion.XForms.ComboBox.ValueChangedEventArgs e)
        {
            this.valueSearch = e.Value;

            // When there is no DataSource yet, the search value is stored but not applied until
            // the next change.
            if (this.rankingListView.DataSource != null)
            {
                this.rankingListView.DataSource.Filter = this.FilterEmployees;
                this.rankingListView.DataSource.RefreshFilter();
            }
        }

        private bool FilterEmployees(object obj)
        {
            // An empty search shows every item. Otherwise both sides are lowered before the match,
            // so "ana" matches "Ana Ruiz". Objects that are not RankingModel are hidden.
            if (string.IsNullOrEmpty(this.valueSearch)) return true;
            var item = obj as RankingModel;
            return item != null && item.CompleteNameSearch.ToLower().Contains(this.valueSearch.ToLower());
        }

        private void FilterRegion_OnClicked(object sender, EventArgs e)
        {
            if (this.isTapped) return;
            this.isTapped = true;
            this.regionPicker.IsOpen = true;
            this.isTapped = false;
        }

        private void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            this.pullToRefresh.IsRefreshing = true;
            this.viewModel.ItemsSourcesRefresh();
            this.pullToRefresh.IsRefreshing = false;
        }

        private void RegionPicker_OnOkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            if (e.NewValue is RegionModel region)
            {
                var key = region.Code;
                this.regionPicker.IsOpen = false;

                this.lblFilter.Text = region.Name;
                // The filter label row is hidden for the "ALL" code and shown for any other
                // region.
                this.filterFlexLayout.IsVisible = key != "ALL";

                this.viewModel.SetFilter(key);
                // The view is redrawn after the view model applies the region, before scrolling to
                // the top.
                this.rankingListView.RefreshView();

                var value = this.rankingListView.ItemsSource as System.Collections.Generic.List<RankingModel>;
                if (value?.Count > 0)
                    this.rankingListView.ScrollTo(value[0], Syncfusion.ListView.XForms.ScrollToPosition.Start, false);
            }
        }

        /// <summary>
        /// Runs from the constructor and after each toggle, so the label always matches
        /// currentMonthMode.
        /// </summary>
        private void SetButtonsState()
        {
            this.lblCurrentState.Text = this.currentMonthMode
                ? Properties.Resources.Monthly
                : Properties.Resources.AllTime;
        }
    }
}
