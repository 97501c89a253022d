/*
 * Ticking the checkbox enables the button through the view model; clicking it asks the API client
 * to confirm, and on success marks the current user and replaces the app root.
 */
using System;
using Pelberia.Mobile.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class T4Page : ContentPage
    {
        private bool isTapped = false;
        private readonly T4ReadViewModel viewModel = new T4ReadViewModel();

        public T4Page()
        {
            InitializeComponent();
            this.BindingContext = viewModel;
        }

        private void ConfirmCheckbox_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            // An indeterminate (null) checkbox state leaves the button disabled.
            viewModel.IsEnableButton = e.IsChecked.HasValue && e.IsChecked.Value;
        }

        private void ConfirmRead_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            // Set before the call so further clicks are ignored until it returns.
            isTapped = true;
            if (App.DranoLixApiClient.ConfirmT4Read().Data)
            {
                App.CurrentUser.T4Read = true;
                Application.Current.MainPage = new NavigationPage(new FramePage(true));
            }

            // Also reached when confirmation fails, allowing another attempt.
            isTapped = false;
        }

    }
}
