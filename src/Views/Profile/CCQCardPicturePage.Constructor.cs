/*
 * Builds a page around a photo that has already been taken: it binds the view model and starts a
 * CCQ card request for the current user. It then queues an async check of the photo on the main
 * thread. A photo flagged for its content or for not showing exactly one face gets an error alert.
 * Any other photo is sent to text recognition, and any text read is passed to ExtractDueDate. Its
 * bytes are then stored in the request and shown in PhotoImage.
 */
using Plugin.Media.Abstractions;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Models.Request;
using Pelberia.Mobile.Properties;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    public partial class CCQCardPicturePage : ContentPage
    {
        public CCQCardPicturePage(MediaFile photo)
        {
            InitializeComponent();

            BindingContext = viewModel;

            request = new PostCCQCardRequest(App.CurrentUser.Username);

            // The queued work runs after the constructor returns, so the page can be pushed and
            // shown while the validation and recognition are still pending.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await CameraHelper.IsValidPhoto(photo);

                if (result == ValidityPictureEnum.AdultGoreRacyContent)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureMessage, Properties.Resources.Ok);
                    isTapped = false;
                }
                else if (result == ValidityPictureEnum.FaceCountIsNotOne)
                {
                    await DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureProfileMessage, Properties.Resources.Ok);
                    isTapped = false;
                }
                else
                {
                    // Text recognition is reached only when both validity checks pass; a null
                    // result skips ExtractDueDate, so no due date is taken from this photo.
                    var resultsReadText = await new VisionServiceHelper().AnaylyzePicture(photo.GetStream().ToByteArray());
                    if (resultsReadText != null)
                    {
                        ExtractDueDate(resultsReadText);
                    }

                    // The photo stream is read again here to fill request.CCQCardImage.
                    // SetIsBusy(false) is called only on this accepted branch, so the two
                    // rejection branches never clear the busy state.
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
