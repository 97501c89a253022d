/*
 * Builds the profile menu: the constructor maps each view-model command to a handler in this view,
 * sets the view model as binding context, and shows or hides sections based on App.CurrentUser.
 * Every menu handler checks and sets the shared isTapped flag before it opens a modal page or the
 * absence popup. It clears the flag once that call returns, so a second tap while one is in
 * progress is ignored. OnAppearing refreshes the badge counters, and the App.MessageReceive event
 * refreshes the message count between appearances.
 */
using System;
using Pelberia.Mobile.Enums;
using Pelberia.Mobile.ViewModels;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelberia.Mobile.CustomControl;
using Pelberia.Mobile.Views.Profile.Calendar;
using Pelberia.Mobile.Views.Profile.CardsCertificates;


namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : ContentView
    {
        /// <summary>
        /// Nouveau ViewModel pour tester des choses.
        /// </summary>
        private readonly ProfileTestViewModel viewModel = new ProfileTestViewModel();

        /// <summary>
        /// The view model only exposes the commands; the constructor fills them in, so the
        /// navigation they trigger stays in this view.
        /// </summary>
        public ProfileView()
        {
            InitializeComponent();

            viewModel.PersonalDataModificationCommand =
                new Command(ShowPersonalDataModificationTapped);

            viewModel.MessageBoxCommand = new Command(ShowMessageBoxTapped);

            viewModel.RankingCommand = new Command(RankingTapped);

            viewModel.PersonInChargeMenuCommand = new Command(ShowPersonInChargeMenuTapped);

            viewModel.ExperienceCommand = new Command(ShowExperienceTapped);

            viewModel.QrCodeCommand = new Command(ShowQrCodeTapped);

            viewModel.CardsSkillsCommand = new Command(CardsSkillsTapped);

            viewModel.CalendarMenuCommand = new Command(CalendarTapped);

            viewModel.AbsenceCommand = new Command(OpenAbsence);

            BindingContext = viewModel;

            // Each message received by the app recomputes the unread-message label, even while the
            // view is not appearing.
            App.MessageReceive += AppOnMessageReceive;

            // The experience and CCQ card sections are shown only when the user's job category is
            // a site one.
            experienceLayout.IsVisible = App.CurrentUser.JobCategoryIsSite;
            ccqCardLayout.IsVisible = App.CurrentUser.JobCategoryIsSite;
            // The person-in-charge menu shows if the user has an employee role id or any one of
            // the four Force flags. For example, with no role id but ForceConcretePouring true,
            // the menu is still visible.
            PersonInChargeMenuLayout.IsVisible = App.CurrentUser.EmployeeRoleId.HasValue || App.CurrentUser.ForceConcretePouring || App.CurrentUser.ForceAssistantSurintendant || App.CurrentUser.ForceSuperintendant || App.CurrentUser.ForceSurintendant;
        }
        /// <summary>
        /// Called by the host when the view appears; the counter refreshes are queued to run on the
        /// main thread.
        /// </summary>
        public void OnAppearing()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                viewModel.NbMessageLabel();
                viewModel.NbDispathNotViewLabel();
                viewModel.SetCardAlertCount();
                viewModel.RefreshAvailabilitySaturdayAlertCount();
                viewModel.GetAbsence();
               
                // The API check is evaluated first, so it runs even for users who cannot approve
                // hours. The alert is set only when both conditions hold.
                if (App.DranoLixApiClient.IsApprobationSolvafenActive().Data && App.CurrentUser.CanApproveHoursWorked)
                {
                    viewModel.SetHasApprobationAlert();
                }
               
            });
        }
        // Indique si un des boutons est tapplé si oui on bloque les autre pour pas qui ouvre plusieurs page en même temps
        private bool isTapped = false;

        public void OnDisappearing()
        {
        }
        private void AppOnMessageReceive()
        {
            viewModel.NbMessageLabel();
        }
        /// <summary>
        /// Opens the calendar with CalendarTypeEnum.None. The flag blocks other menu taps until the
        /// push call completes.
        /// </summary>
        private async void CalendarTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new CalendarPage(CalendarTypeEnum.None));

            // Remets le boutton actif
            isTapped = false;

        }
        /// <summary>
        /// Same guard as the other handlers, around opening the cards and certificates page.
        /// </summary>
        private async void CardsSkillsTapped(object obj)
        {

            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new CardsCertificatesPage());

            // Remets le boutton actif
            isTapped = false;

        }
        /// <summary>
        /// This handler opens a popup instead of pushing a page, and nothing here is awaited. The
        /// flag is set and cleared within one synchronous call.
        /// </summary>
        private void OpenAbsence(object obj)
        {

            if (isTapped)
            {
                return;
            }

            isTapped = true;


            absencePopup.IsOpen = true;


            // Remets le boutton actif
            isTapped = false;

        }
        /// <summary>
        /// Same guard pattern, opening the ranking page.
        /// </summary>
        private async void RankingTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new RankingPage());

            // Remets le boutton actif
            isTapped = false;
        }

        private async void ShowExperienceTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // The current user is passed to the experience page.
            await Navigation.PushModalAsync(new ExperiencePage(App.CurrentUser));
            
            // Remets le boutton actif
            isTapped = false;
        }

        private async void ShowMessageBoxTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new MessageBoxPage());

            // Remets le boutton actif
            isTapped = false;
        }

        private async void ShowPersonalDataModificationTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // The page is built with false as its only argument.
            await Navigation.PushModalAsync(new PersonalDataModificationPage(false));

            // Remets le boutton actif
            isTapped = false;
        }

        private async void ShowPersonInChargeMenuTapped(object obj)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new PersonInChargeMenuPage());

            // Remets le boutton actif
            isTapped = false;
        }

        private async void ShowQrCodeTapped(object obj)
        {

            if (isTapped)
            {
                return;
            }

            isTapped = true;

            await Navigation.PushModalAsync(new QRCodePage());

            // Remets le boutton actif
            isTapped = false;
        }
        
        /// <summary>
        /// Handles a tap that opens the profile picture page, but only after camera permission is
        /// granted.
        /// </summary>
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;
            
            // The flag stays set while the permission request and any alerts are awaited, so
            // repeated taps cannot stack requests.
            var hasPermission = await CameraHelper.CheckAndRequestCameraPermission();

            if (!hasPermission)
            {
                

                await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                    Properties.Resources.CameraPermissionDenied, Properties.Resources.Ok);

                // Android users get a second alert with instructions after the general denial
                // message.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await Application.Current.MainPage.DisplayAlert(Properties.Resources.Error,
                        Properties.Resources.CameraAndroidHowTo, Properties.Resources.Ok);
                }
                
                // Remets le boutton actif
                isTapped = false;

                // The flag is reset just before this return, so a later tap can ask for permission
                // again.
                return;
            }

            var page = new ProfilePicturePage();

            // When the picture page goes away, a saved picture clears the cached ProfilePicture
            // and marks HasProfilePicture true. If nothing was saved, the view model is left
            // unchanged.
            page.Disappearing += (_, _) =>
            {
                if (App.CurrentUser.HasSaveProfilePicture)
                {
                    viewModel.ProfilePicture = null;
                    viewModel.HasProfilePicture = true;
                }
            };
            
            await Navigation.PushModalAsync(page);

            // Remets le boutton actif
            isTapped = false;
        }
    }
}
