/*
 * Shows a page bound to a view model built from the given category and content id, and closes
 * itself as a modal when the back control is clicked.
 */
using System;
using Pelberia.Mobile.Controls;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Formations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserContentHistoricPage : ContentPage
    {
        readonly UserContentHistoricViewModel viewModel;
        /// <summary>
        /// Set while a modal pop is awaited, so a second tap during that wait returns early and the
        /// page is popped only once.
        /// </summary>
        private bool isTapped;

        public UserContentHistoricPage(CategoryEnum categoryEnum, int contentId)
        {
            InitializeComponent();
            viewModel = new UserContentHistoricViewModel(categoryEnum, contentId);
            BindingContext = viewModel;
        }

        private async void Back_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
                return;

            isTapped = true;

            await Navigation.PopModalAsync();

            isTapped = false;
        }
    }
}
