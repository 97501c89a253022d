/*
 * Builds its own view model, binds it as the page's data context, and reloads the view model's
 * items when the user pulls to refresh.
 */
using System;
using Pelberia.Mobile.ViewModels;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Points
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricBonusPointsPage
    {
        private readonly HistoricBonusPointsViewModel viewModel;
        public HistoricBonusPointsPage()
        {
            InitializeComponent();
            viewModel = new HistoricBonusPointsViewModel();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            this.BindingContext = viewModel;
        }

        private void pullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // The indicator is set before and cleared right after the call, so it shows only while
            // ItemsSourceRefresh runs on this thread.
            pullToRefresh.IsRefreshing = true;
            viewModel.ItemsSourceRefresh();
            pullToRefresh.IsRefreshing = false;
        }
    }
}
