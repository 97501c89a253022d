/*
 * Shows the user's points summary and opens history or product pages as modal screens. The
 * constructor wires the view model's four commands to handlers on this page and then sets the view
 * model as the binding context. Points are fetched again each time the page appears. All handlers
 * share one flag, so a tap is ignored while another handler is still awaiting a push or prompt.
 */
using System;
using Pelberia.Mobile.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Points
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsPage : ContentPage
    {
        /// <summary>
        /// Shared by all four handlers: set before the awaited navigation or alert and cleared
        /// after it, so a repeated tap returns immediately.
        /// </summary>
        bool isTapped = false;
        private readonly PointsViewModel viewModel = new PointsViewModel();

        public PointsPage()
        {
            InitializeComponent();
            // The handlers are page methods because they use this page's Navigation and
            // DisplayAlert.
            viewModel.HistoricScoreCommand = new Command(HistoricScoreTapped);
            viewModel.HistoricBonusPointsCommand = new Command(HistoricBonusPointsTapped);
            viewModel.HistoricTransactionCommand = new Command(HistoricTransactionTapped);
            viewModel.ProductItemsCommand = new Command(ProductItemsTapped);
            BindingContext = viewModel;
        }
            
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the displayed points are refreshed each time.
            viewModel.FetchPoints();
        }

        async void HistoricScoreTapped(object obj)
        {
            if (isTapped)
                return;
            isTapped = true;
            await Navigation.PushModalAsync(new HistoricScorePage(), true);
            isTapped = false;
        }
        async void HistoricBonusPointsTapped(object obj)
        {
            if (isTapped)
                return;
            isTapped = true;
            await Navigation.PushModalAsync(new HistoricBonusPointsPage(), true);
            isTapped = false;
        }
        async void HistoricTransactionTapped(object obj)
        {
            if (isTapped)
                return;
            isTapped = true;
            await Navigation.PushModalAsync(new HistoricTransactionPage(), true);
            isTapped = false;
        }

        async void ProductItemsTapped(object obj)
        {
            if (isTapped)
                return;
            isTapped = true;
            // With no store email, product items stay closed. A Yes answer opens the personal data
            // page, built with true, and No only clears the flag.
            if (string.IsNullOrEmpty(App.CurrentUser.StoreEmail))
            {
                bool answer = await DisplayAlert(Properties.Resources.Warning, Properties.Resources.StoreEmailNotConfigured, Properties.Resources.Yes, Properties.Resources.No);
                if (answer)
                    await Navigation.PushModalAsync(new PersonalDataModificationPage(true), true);
            }
            else
                await Navigation.PushModalAsync(new ProductItemsPage(), true);
            // Reached on both branches, including after a No answer.
            isTapped = false;
        }
    }
}
