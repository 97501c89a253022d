using Plugin.Media.Abstractions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.ViewModels.Profile.CardsCertificates;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCQCardPicturePage : ContentPage
    {
        public CCQCardPicturePage(MediaFile photo)
        {
            InitializeComponent();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await CameraHelper.IsValidPhoto(photo);

                if (result == ValidityPictureEnum.AdultGoreRacyContent)
                {
                    await DisplayAlert(Resources.Error, Resources.RejectPictureMessage, Resources.Ok);
                    isTapped = false;
                }
                else if (result == ValidityPictureEnum.FaceCountIsNotOne)
                {
                    await DisplayAlert(Resources.Error, Resources.RejectPictureProfileMessage, Resources.Ok);
                    isTapped = false;
                }
                else
                {
                    var resultsReadText = await ComputerVisionHelper.ExtractTextFromImage(photo.GetStream());
                    ExtractDueDate(resultsReadText);

                    using (var memoryStream = new MemoryStream())
                    {
                        await photo.GetStream().CopyToAsync(memoryStream);
                        request.CCQCardImage = memoryStream.ToArray();
                        PhotoImage.Source = ImageSource.FromStream(() => photo.GetStream());
                        SetIsBusy(false);
                    }
                }
            });
        }
    }
}
