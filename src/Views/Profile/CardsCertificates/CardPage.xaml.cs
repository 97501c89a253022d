/*
 * Code-behind for a page where the user fills in one card record. The constructor builds a view
 * model for the chosen card type and a save request tied to the current user. The user photographs
 * the card's front or back through the camera and picks an issue or expiration date from one
 * shared date picker. After each date is confirmed, the save button is enabled or disabled by
 * rules that depend on the card type. Saving sends the model as an entity, then closes the modal
 * page or shows an error. The isTapped flag guards the handlers against re-entry, and aiLayout's
 * visibility serves as the busy indicator.
 */
using FFImageLoading;
using FFImageLoading.Transformations;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor with the current username; its CardEntity is replaced on
        /// every save.
        /// </summary>
        private readonly PostCardRequest request;
        private readonly CardViewModel viewModel;

        /// <summary>
        /// Records which face the most recent camera tap targeted, before the photo is taken.
        /// </summary>
        private CardFaceEnum currentCardFace;
        /// <summary>
        /// Set by the date tap handler; ConfirmChooseDate reads it to decide whether the picked
        /// date goes to the expiration fields or the issue fields.
        /// </summary>
        private bool isExpirationChooser;
        /// <summary>
        /// Each handler that checks this flag returns early while it is set and clears it once its
        /// own work finishes.
        /// </summary>
        private bool isTapped;

        public CardPage(CardTypeEnum cardType, bool editMode)
        {
            InitializeComponent();
            viewModel = new CardViewModel(cardType);
            viewModel.EditMode = editMode;
            request = new PostCardRequest(App.CurrentUser.Username);
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The view model reloads every time the page appears, with the busy overlay shown
            // until the reload finishes.
            ItemSourceRefresh();
        }

        private void CameraButton_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            SetIsBusy(true);

            var tappedEventArgs = e as TappedEventArgs;
            if (tappedEventArgs != null)
            {
                var param = tappedEventArgs.Parameter as string;

                if (param != null)
                {
                    // A tap parameter of "0" selects FRONT and any other number selects BACK, so
                    // "1" gives BACK. int.Parse throws on a non-numeric string.
                    currentCardFace = int.Parse(param) == 0 ? CardFaceEnum.FRONT : CardFaceEnum.BACK;
                }
            }

            // TakePicture is queued onto the main thread, so it runs after this handler has
            // cleared isTapped below and passes its own guard.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    TakePicture(null, null);
                });
            });

            isTapped = false;
        }

        private void CancelChooseDate(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            datepicker.IsOpen = !datepicker.IsOpen;

            isTapped = false;
        }

        private void ConfirmChooseDate(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            if (isExpirationChooser)
            {
                viewModel.ExpirationDate = datepicker.Date;
                // Both the display date and the model's date key are stored; SetSaveButtonState
                // checks only the keys.
                viewModel.Model.ExpirationDateKey = datepicker.Date.ConvertToDateKey();
            }
            else
            {
                viewModel.IssueDate = datepicker.Date;
                viewModel.Model.IssueDateKey = datepicker.Date.ConvertToDateKey();
            }

            SetSaveButtonState();

            // Toggling here closes the picker that the date tap handler opened.
            datepicker.IsOpen = !datepicker.IsOpen;

            isTapped = false;
        }

        private void ItemSourceRefresh()
        {
            SetIsBusy(true);

            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    viewModel.ItemSourceRefresh();
                    SetIsBusy(false);
                });
            });
        }

        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            // The entity is rebuilt from the model at save time, so it includes the latest dates.
            request.CardEntity = viewModel.Model.ToEntity();

            var result = App.DranoLixApiClient.UpsertCardInfo(request);
            // The page closes only when the result is Success and Data is true; otherwise it stays
            // open behind the error alert.
            if (result.Result == Result.Success && result.Data)
            {
                await Navigation.PopModalAsync(true);
            }
            else
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation, Properties.Resources.Ok);
            }

            isTapped = false;
        }

        private void SetIsBusy(bool isBusy)
        {
            aiLayout.IsVisible = isBusy;
        }

        private void SetSaveButtonState()
        {
            // WAH needs a front or back picture plus either date, and SIMDUT_WHMIS_ON needs a
            // front picture plus either date. All other types need a front picture plus an issue
            // date, so they stay disabled with only an expiration date set.
            switch (viewModel.CardType)
            {
                case CardTypeEnum.WAH:
                    btnSave.IsEnabled = (viewModel.HasFrontPicture || viewModel.HasBackPicture) && (viewModel.Model.ExpirationDateKey.HasValue
                                || viewModel.Model.IssueDateKey.HasValue);
                    break;
                case CardTypeEnum.SIMDUT_WHMIS_ON:
                    btnSave.IsEnabled = viewModel.HasFrontPicture && (viewModel.Model.ExpirationDateKey.HasValue
                        || viewModel.Model.IssueDateKey.HasValue);
                    break;
                default:
                    btnSave.IsEnabled = viewModel.HasFrontPicture && viewModel.Model.IssueDateKey.HasValue;
                    break;
            }
        }

        private async void TakePicture(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }
            isTapped = true;

            // on some device camera permission can be set before starting execution (some devices required permission per application not per action like google devices)
            if (!(await CameraHelper.CheckAndRequestCameraPermission()))
            {
                // On denial the user sees an alert, Android users see a second alert with
                // instructions, and the busy overlay is hidden.
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.CameraPermissionDenied, Properties.Resources.Ok);
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.CameraAndroidHowTo, Properties.Resources.Ok);
                }

                SetIsBusy(false);
                isTapped = false;
                return;
            }

            var photo = await CameraHelper.TakePhoto();
            // A null photo ends the attempt with the overlay hidden and nothing else changed.
            if (photo == null)
            {
                SetIsBusy(false);
                isTapped = false;
                return;
            }

            SetIsBusy(true);
            // The busy overlay stays visible while the photo is handed off to a background task.
            Task.Run(ProcessSelectedPhoto(photo));

            isTapped = false;
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var tappedEventArgs = e as TappedEventArgs;
            if (tappedEventArgs != null)
            {
                var param = tappedEventArgs.Parameter as string;

                if (param != null)
                {
                    // "1" selects the expiration date and any other string selects the issue date;
                    // when there is no string parameter, the previous choice is kept.
                    isExpirationChooser = param == "1";
                }
            }

            datepicker.IsOpen = true;
        }
    }
}
