/*
 * Code-behind for a Xamarin.Forms page that creates its own HistoricScoreViewModel, binds the page
 * to it, and reloads its items on pull-to-refresh.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile {

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HistoricScorePage : global::Xamarin.Forms.ContentPage {
        
        private readonly Pelberia.Mobile.ViewModels.HistoricScoreViewModel viewModel;

        public HistoricScorePage() {
            this.InitializeComponent();
            this.viewModel = new Pelberia.Mobile.ViewModels.HistoricScoreViewModel();
            this.BindingContext = viewModel;
        }


        private void pullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // The indicator is cleared as soon as ItemsSourceRefresh returns, so it shows only for
            // the length of that call.
            this.pullToRefresh.IsRefreshing = true;
            viewModel.ItemsSourceRefresh();
            this.pullToRefresh.IsRefreshing = false;
        }
    }
}
