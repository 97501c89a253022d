/*
 * Shows a statistics page whose list of training-completion rows can be ordered by percentage or
 * by name, with pull-to-refresh. The constructor creates the view model and makes it the binding
 * context. Each appearance and each pull reloads data through the view model. The sort button
 * flips a shared flag, which drives both the list order and the highlighting of the two sort
 * buttons.
 */
using Syncfusion.ListView.XForms;
using Pelberia.Mobile.ViewModels.Statistics;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Statistics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatisticsPage : ContentPage
    {
        readonly StatisticsViewModel viewModel;
        /// <summary>
        /// True means percent order. Each click flips it first, so the first click switches to name
        /// order.
        /// </summary>
        private bool sortPercentage = true;

        public StatisticsPage()
        {
            InitializeComponent();

            viewModel = new StatisticsViewModel();
            BindingContext = viewModel;
        }


        protected override void OnAppearing()
        {
            viewModel.ItemsSourcesRefresh();
        }

        private void ButtonState_OnClicked(object sender, EventArgs e)
        {
            sortPercentage = !sortPercentage;
            SetButtonsState();
            // Assigns a new sorted list instead of sorting in place: percent descending, or
            // training name then content name ascending.
            TrainingCompletedViewSfListView.ItemsSource = sortPercentage ?
                (TrainingCompletedViewSfListView.ItemsSource as System.Collections.Generic.List<Models.Statistics.PercentTrainingCompletedViewModel>)
                .OrderByDescending(x => x.Percent)
                .ToList()
                :
                (TrainingCompletedViewSfListView.ItemsSource as System.Collections.Generic.List<Models.Statistics.PercentTrainingCompletedViewModel>)
                .OrderBy(x => x.TrainingName)
                .ThenBy(x=>x.ContentName)
                .ToList();
            var sortedItems = TrainingCompletedViewSfListView.ItemsSource as System.Collections.Generic.List<Models.Statistics.PercentTrainingCompletedViewModel>;
            // Jumps to the first row of the new order without animation. This is skipped when the
            // list is empty.
            if (sortedItems != null && sortedItems.Count > 0)
                TrainingCompletedViewSfListView.ScrollTo(sortedItems[0], Syncfusion.ListView.XForms.ScrollToPosition.Start, false);
        }

        private void PullToRefresh_OnRefreshing(object sender, EventArgs e)
        {
            // The indicator is set and cleared around the synchronous refresh call.
            pullToRefresh.IsRefreshing = true;
            viewModel.ItemsSourcesRefresh();
            pullToRefresh.IsRefreshing = false;
        }

        private void SetButtonsState()
        {
            SetButtonState(SfButtonSortByPercentage, sortPercentage);
            SetButtonState(sfButtonSortByName, !sortPercentage);
        }
        private void SetButtonState(Syncfusion.XForms.Buttons.SfButton button, bool enabled)
        {
            // Colours the active sort button with the "PelberiaColor" resource and the inactive
            // one light gray.
            button.BackgroundColor = (enabled) ? (Color)Application.Current.Resources["PelberiaColor"] : Color.LightGray;
        }
    }
}
