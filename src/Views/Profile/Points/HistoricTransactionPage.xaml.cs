/*
 * Shows a transaction-history page that binds to its own view model and, on pull-to-refresh, asks
 * that view model to reload its items.
 */
using System;
using Xamarin.Forms;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Points
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricTransactionPage : ContentPage
    {
        /// <summary>
        /// Created with the page, so the binding and the refresh handler share one instance.
        /// </summary>
        readonly HistoricTransactionViewModel viewModel = new HistoricTransactionViewModel();
        public HistoricTransactionPage()
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
        void pullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // Control the IsRefreshing property with your command availability.
            pullToRefresh.IsRefreshing = true;
            viewModel.ItemsSourceRefresh();
            // Cleared as soon as ItemsSourceRefresh returns.
            pullToRefresh.IsRefreshing = false;
        }
    }
}
