using System;
using System.IO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Pelberia.Mobile.Models.Messaging;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Services.Messaging;
using Pelberia.Mobile.Services.ResourceHandlers;
using Pelberia.Mobile.Services.Utilities;
using Pelberia.Mobile.Services.WebServices;
using Pelberia.Mobile.ServicesModels.Request;
using Pelberia.Mobile.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile.CardsCertificates
{
    public partial class CardPage : ContentPage
    {
        private Action ProcessSelectedPhoto(MediaFile photo)
        {
            return () => Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await CameraHelper.IsValidPhoto(photo, false);
                if (result == ValidityPictureEnum.AdultGoreRacyContent)
                {
                    await DisplayAlert(Resources.Error, Resources.RejectPictureMessage, Resources.Ok);
                    isTapped = false;
                    return;
                }

                if (result == ValidityPictureEnum.FaceCountIsNotOne)
                {
                    await DisplayAlert(Resources.Error, Resources.RejectPictureProfileMessage, Resources.Ok);
                    isTapped = false;
                    return;
                }

                MemoryStream memoryStream = new MemoryStream();
                await photo.GetStream().CopyToAsync(memoryStream);
                ImageSource imageSource = ImageSource.FromStream(() => { return photo.GetStream(); });

                if (currentCardFace == CardFace.Front)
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
                SetSaveButtonState();
                SetIsBusy(false);
            });
        }
    }
}
