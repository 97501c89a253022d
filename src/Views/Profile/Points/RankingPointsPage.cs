/*
 * Binds the page to its view model and wires the view model's two commands to open the points or
 * ranking page modally. One shared flag ignores further taps until the pending push completes, so
 * fast taps open only one page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.Points
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankingPointsPage : ContentPage
    {
        private readonly RankingPointsViewModel viewModel = new RankingPointsViewModel();
        /// <summary>
        /// Shared by both handlers, so a tap on either is ignored while a push is pending.
        /// </summary>
        private bool isTapped;

        public RankingPointsPage()
        {
            InitializeComponent();

            // Assigned before BindingContext so bindings see the commands when first applied.
            viewModel.RankingCommand = new Command(RankingTapped);
            viewModel.PointsCommand = new Command(PointsTapped);

            BindingContext = viewModel;
        }

        private async void PointsTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new PointsPage());

            isTapped = false;
        }

        private async void RankingTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new RankingPage());

            isTapped = false;
        }
    }
}
