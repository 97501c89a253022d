/*
 * Handles a photo picked for a card. It returns an action that, once invoked, runs on the main
 * thread and checks the photo with CameraHelper.IsValidPhoto. On either rejection result it shows
 * an alert and clears isTapped; otherwise it stores the photo's bytes in the request for the
 * current card face, gives the image to the view model, and then updates edit mode, the save
 * button and the busy state.
 */
using System;
using System.IO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    public partial class CardPage : ContentPage
    {
        /// <summary>
        /// Nothing runs until the caller invokes the returned action.
        /// </summary>
        private Action ProcessSelectedPhoto(MediaFile photo)
        {
            return () => Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await CameraHelper.IsValidPhoto(photo, false);
                if (result == ValidityPictureEnum.AdultGoreRacyContent)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureMessage, Properties.Resources.Ok);
                    // Clearing isTapped lets another tap start a new selection.
                    isTapped = false;
                    return;
                }

                if (result == ValidityPictureEnum.FaceCountIsNotOne)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureProfileMessage, Properties.Resources.Ok);
                    isTapped = false;
                    return;
                }

                MemoryStream memoryStream = new MemoryStream();
                await photo.GetStream().CopyToAsync(memoryStream);
                // The source reopens the photo's stream on each load rather than reading the
                // already-consumed memory stream.
                ImageSource imageSource = ImageSource.FromStream(() => { return photo.GetStream(); });

                // Any face other than FRONT is stored as the back.
                if (currentCardFace == CardFaceEnum.FRONT)
                {
                    request.FrontCardImage = memoryStream.ToArray();
                    viewModel.FrontPictureCard = imageSource;
                    viewModel.HasFrontPicture = true;
                }
                else
                {
                    request.BackCardImage = memoryStream.ToArray();
                    viewModel.BackPictureCard = imageSource;
                    viewModel.HasBackPicture = true;
                }

                viewModel.EditMode = true;
                // This runs after the picture fields are set.
                SetSaveButtonState();
                SetIsBusy(false);
            });
        }
    }
}
