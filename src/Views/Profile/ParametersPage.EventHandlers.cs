/*
 * Backs the settings page: the constructor points the view model's language, consent and refuse
 * commands at handlers here and binds the page to it. The birthday-consent switch opens a popup
 * when turned on, and the popup's buttons call the API; when the popup closes, the stored result
 * is copied back to the switch. Turning that switch off calls the API directly. The preview switch
 * saves a global option and rebuilds the main page.
 */
using System;
using Syncfusion.XForms.PopupLayout;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.Helpers;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParametersPage : ContentPage
    {
        /// <summary>
        /// Shared re-entry guard for the tap handlers: it is set before the work and cleared after,
        /// so repeated taps during that work are ignored.
        /// </summary>
        bool isTapped = false;

        readonly SettingsViewModel viewModel = new SettingsViewModel();

        public ParametersPage()
        {
            InitializeComponent();

            viewModel.LanguageCommand = new Command(ShowLanguageTapped);
            viewModel.ConsentCommand = new Command(Consent_OnTapped);
            viewModel.RefuseCommand = new Command(Refuse_OnTapped);
            BindingContext = viewModel;
            LayoutDataWithPreview.IsVisible = App.CurrentUser.DataWithPreview;
        }

        void ChangeDataWithPreview(bool isDataWithPreview)
        {
            App.GlobalOptions.DataWithPreview = isDataWithPreview;
            App.SaveGlobalOptions();
            // A new root NavigationPage drops the current stack so a fresh FramePage is shown.
            Application.Current.MainPage = new NavigationPage(new FramePage(true));
        }

        void Consent_OnTapped()
        {
            if (isTapped)
                return;
            isTapped = true;

            viewModel.IsNewsFeedBirthdayConsent = UpdateNewsFeedBirthdayConsent(true);
            isTapped = false;
        }

        async void PopupNewsFeedBirthdayConsent_Closed(object sender, EventArgs e)
        {
            // The view model already holds the outcome set by the consent or refuse command, or
            // false if neither ran, so the switch shows that value and is unlocked.
            switchNewsFeedBirthdayConsent.IsOn = viewModel.IsNewsFeedBirthdayConsent;
            switchNewsFeedBirthdayConsent.IsBusy = false;
        }

        void Refuse_OnTapped()
        {
            if (isTapped)
                return;
            isTapped = true;

            viewModel.IsNewsFeedBirthdayConsent = UpdateNewsFeedBirthdayConsent(false);
            isTapped = false;
        }
        
        void SfSwitch_OnDataWithPreviewStateChanging(object sender, Syncfusion.XForms.Buttons.SwitchStateChangingEventArgs e)
        {
            // A null NewValue, meaning an indeterminate state, is ignored.
            if (!e.NewValue.HasValue)
                return;
            ChangeDataWithPreview(e.NewValue.Value);
        }

        void SfSwitch_OnNewsFeedBirthdayConsentStateChanging(object sender, Syncfusion.XForms.Buttons.SwitchStateChangingEventArgs e)
        {
            if (!e.NewValue.HasValue)
                return;
            switchNewsFeedBirthdayConsent.IsBusy = true;

            if (e.NewValue.Value)
            {
                // Turning on is not applied yet: the switch stays off and busy until the popup
                // closes.
                switchNewsFeedBirthdayConsent.IsOn = viewModel.IsNewsFeedBirthdayConsent = false;
                popupNewsFeedBirthdayConsent.IsOpen = true;
            }
            else
            {
                // If the API call fails, the helper returns true, so the switch goes back on.
                switchNewsFeedBirthdayConsent.IsOn = viewModel.IsNewsFeedBirthdayConsent = UpdateNewsFeedBirthdayConsent(false);
                switchNewsFeedBirthdayConsent.IsBusy = false;
            }
        }

        async void ShowLanguageTapped(object obj)
        {
            if (isTapped)
                return;
            isTapped = true;

            await Navigation.PushModalAsync(new LanguagePage());
            // The flag is cleared only once the modal push has finished.
            isTapped = false;
        }

        bool UpdateNewsFeedBirthdayConsent(bool consent)
        {
            var result = App.DranoLixApiClient.UpdateNewsFeedBirthdayConsent(consent);

            // A failed call or false Data yields the opposite of the request; for example,
            // consent=true with a failure gives false.
            return result.Result == Result.Success && result.Data ? consent : !consent;
        }

        void AccountDeletionRequestTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
                return;
            isTapped = true;

            // Demande de suppression de la part du collaborateur
            LinkHelper.LinkClicked("https://forms.office.com/pages/responsepage.aspx?id=FORM_ID_PLACEHOLDER&route=shorturl");
            
            isTapped = false;
        }
    }
}
