/*
 * Lets the user photograph a CCQ card, runs text recognition on the photo to find its expiration
 * date, and uploads the card. The camera opens on its own as soon as the page is built. The
 * photo's bytes and recognized text go into a shared request object, which the date-picker
 * handlers also update. Saving copies that request into a card upsert call and closes the modal
 * page on success. A single tap flag shared by all handlers makes each one return at once while
 * another holds it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision.Models;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCQCardPicturePage : ContentPage
    {
        /// <summary>
        /// Collects the image, OCR text and dates across the page's handlers until save reads them.
        /// </summary>
        private readonly PostCCQCardRequest request;
        private readonly CCQCardPictureViewModel viewModel = new CCQCardPictureViewModel();
        /// <summary>
        /// Set at the start of each handler and cleared at its end, so repeated or overlapping taps
        /// are ignored.
        /// </summary>
        private bool isTapped;

        public CCQCardPicturePage()
        {
            InitializeComponent();

            BindingContext = viewModel;

            request = new PostCCQCardRequest(App.CurrentUser.Username);

            // Posts the camera handler to the main thread, so the capture flow starts right after
            // construction without waiting for a tap.
            _ = Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() => { CameraButton_OnClicked(null, null); });
            });
        }

        private async void CameraButton_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;

            // If permission is refused, the user gets an error alert, plus extra guidance on
            // Android, and the flag is reset so the user can try again.
            if (!await CameraHelper.CheckAndRequestCameraPermission())
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.CameraPermissionDenied, Properties.Resources.Ok);
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.CameraAndroidHowTo, Properties.Resources.Ok);
                }

                isTapped = false;
                return;
            }

            var photo = await CameraHelper.TakePhoto();

            // A null photo means the capture was cancelled, so the page is left unchanged.
            if (photo == null)
            {
                isTapped = false;
                return;
            }

            SetIsBusy(true);

            // The file read and the recognition run off the UI thread. Control updates are
            // marshalled back, because ExtractDueDate and SetIsBusy both touch page controls.
            _ = Task.Run(async () =>
            {
                this.request.CCQCardImage = await ReadPictureFromFile(photo.Path);

                VisionServiceHelper visionServiceHelper = new VisionServiceHelper();
                List<ReadResult> results = await visionServiceHelper.AnaylyzePicture(this.request.CCQCardImage);

                if (results != null)
                {
                    Device.BeginInvokeOnMainThread(() => ExtractDueDate(results));
                }

                // Runs even when recognition returns null, so the busy overlay never stays
                // visible.
                Device.BeginInvokeOnMainThread(() => SetIsBusy(false));
                return;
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

            // A manually chosen date sets only the user-facing expiration; the OCR expiration
            // keeps whatever recognition found.
            request.CCQCardEntity.ExpirationCCQCard = datepicker.Date;
            viewModel.ExpirationDate = datepicker.Date;
            datepicker.IsOpen = !datepicker.IsOpen;

            btnSave.IsEnabled = true;

            isTapped = false;
        }

        /// <summary>
        /// Stores the raw results as JSON, then scans the lines for a date following the markers
        /// TAILLE, YEUX or ÉCHÉANCE. Once a marker is seen, every later line in the same result is
        /// tried until one parses; the flag resets for each result. A candidate has its first and
        /// last characters dropped, so "(YYYY-MM-DD)" becomes "YYYY-MM-DD" before an exact parse.
        /// The first date that parses fills both expiration fields and enables saving.
        /// </summary>
        private void ExtractDueDate(List<ReadResult> results)
        {
            request.CCQCardEntity.OCRText = JsonConvert.SerializeObject(results);

            foreach (var res in results)
            {
                var isNext = false;
                foreach (Line line in res.Lines)
                {
                    if (isNext)
                    {
                        var expirationCCQCardOCR = line.Text.Substring(1);
                        if (expirationCCQCardOCR.Length > 0)
                        {
                            expirationCCQCardOCR = expirationCCQCardOCR.Remove(expirationCCQCardOCR.Length - 1);
                        }

                        if (DateTime.TryParseExact(expirationCCQCardOCR, "yyyy-MM-dd", null,
                            DateTimeStyles.None, out var date))
                        {
                            request.CCQCardEntity.OCRExpirationCCQCard = date;
                            request.CCQCardEntity.ExpirationCCQCard = date;
                            viewModel.ExpirationDate = date;
                            btnSave.IsEnabled = true;
                            return;
                        }
                    }

                    if (line.Text.Equals("TAILLE"))
                    {
                        isNext = true;
                    }
                    else if (line.Text.Equals("YEUX"))
                    {
                        isNext = true;
                    }
                    else if (line.Text.Equals("ÉCHÉANCE"))
                    {
                        isNext = true;
                    }
                }
            }

            // Reached when no line parses. The OCR date and the displayed date are cleared, but a
            // date the user already chose in the request is kept.
            request.CCQCardEntity.OCRExpirationCCQCard = null;
            viewModel.ExpirationDate = null;
        }

        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            if (isTapped)
            {
                return;
            }

            isTapped = true;


            var request = new PostCardRequest(this.request.CCQCardEntity.Username);
            request.FrontCardImage = this.request.CCQCardImage;
            request.CardEntity.CardType = CardTypeEnum.CCQ;
            // Dates are sent as date keys; the OCR key is null when recognition found no date.
            request.CardEntity.ExpirationDateKey =
                DateTimeHelper.ConvertToDateKey(this.request.CCQCardEntity.ExpirationCCQCard);
            request.CardEntity.OcrExpirationDateKey =
                this.request.CCQCardEntity.OCRExpirationCCQCard.HasValue
                    ? DateTimeHelper.ConvertToDateKey(this.request.CCQCardEntity.OCRExpirationCCQCard.Value)
                    : (int?)null;
            request.CardEntity.OcrFrontText = this.request.CCQCardEntity.OCRText;
            // New uploads start unapproved.
            request.CardEntity.Status = CardStatusEnum.NotApprove;
            var resultCertificate =
                App.DranoLixApiClient.UpsertCardInfo(request);
            // The modal closes only when the call succeeds and its data flag is true; otherwise an
            // error alert is shown and the user stays on the page.
            if (resultCertificate.Result == Result.Success && resultCertificate.Data)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation, Properties.Resources.Ok);
            }

            isTapped = false;
        }

        private void SetIsBusy(bool isBusy)
        {
            // The overlay layout's visibility is the only busy indicator.
            aiLayout.IsVisible = isBusy;
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            datepicker.IsOpen = true;
        }

        private static Task<byte[]> ReadPictureFromFile(string path)
        {
            // Reads the whole file on a worker thread so large photos don't block the caller.
            return Task.Run(() => System.IO.File.ReadAllBytes(path));
        }
    }
}
