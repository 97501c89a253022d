/*
 * Lets the user take a photo, checks it, shows it in a square crop editor and uploads the cropped
 * result as the profile picture. The constructor queues a capture, and TakePicture validates the
 * photo and loads it into the editor. Loading and rotating each reapply the 1:1 crop. The crop
 * button crops and saves, which raises ImageSaving, where the editor's own save is cancelled and
 * the bytes go to the API instead. The isTapped flag is shared so that capture and crop do not
 * overlap.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FFImageLoading;
using Plugin.Media.Abstractions;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePicturePage : ContentPage
    {
        /// <summary>
        /// Re-entry guard shared by TakePicture and Crop_Clicked; each exit path of those methods
        /// clears it again.
        /// </summary>
        private bool isTapped;

        public ProfilePicturePage()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            // Capture is queued rather than awaited, so the constructor returns first; the null
            // arguments reuse the tap handler.
            Device.BeginInvokeOnMainThread(() => { TakePicture(null, null); });

            editor.ToolbarSettings.IsVisible = false;
            editor.ImageLoaded += CropEditor_ImageLoaded;
            editor.ImageSaving += Editor_ImageSaving;

            // Reset so that only a successful upload in Editor_ImageSaving marks the picture as
            // saved.
            App.CurrentUser.HasSaveProfilePicture = false;

            // The rotate and save labels stay hidden until a valid photo is loaded in the editor.
            lblRotate.IsVisible = false;
            lblSave.IsVisible = false;
        }

        private void Crop_Clicked(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            // Crop runs before Save so that the stream handed to ImageSaving holds the cropped
            // image.
            editor.Crop();
            editor.Save();

            isTapped = false;
        }

        private void CropEditor_ImageLoaded(object sender, ImageLoadedEventArgs args)
        {
            InitRoundCrop();
        }

        private async void Editor_ImageSaving(object sender, ImageSavingEventArgs args)
        {
            // Cancels the editor's own saving; the stream is sent to the API instead.
            args.Cancel = true;

            var responseApi = App.DranoLixApiClient.UpdatePictureProfile(args.Stream.ToByteArray());

            // Success needs both a Success result and a true Data; otherwise the page stays open
            // and shows an error.
            if (responseApi.Result == Result.Success && responseApi.Data)
            {
                App.CurrentUser.HasSaveProfilePicture = true;
                await Navigation.PopModalAsync();
            }
            else
                await DisplayAlert(Properties.Resources.Error, Properties.Resources.CantSaveInformation, Properties.Resources.Ok);
        }

        private void InitRoundCrop()
        {
            // A 1:1 ratio gives a square selection; this runs again after loading and rotating so
            // cropping is active with that ratio.
            editor.ToggleCropping(1, 1);
        }

        private void Rotate_OnClicked(object sender, EventArgs e)
        {
            editor.Rotate();
            InitRoundCrop();
        }

        private async void TakePicture(object sender, EventArgs e)
        {
            if (isTapped) return;
            isTapped = true;

            var photo = await CameraHelper.TakePhoto();
            // With no photo, the labels are hidden and the guard is released so the user can tap
            // again.
            if (photo == null)
            {
                lblRotate.IsVisible = false;
                lblSave.IsVisible = false;
                isTapped = false;
                return;
            }

            Task.Run(() => {

                // Validation and editor updates are posted to the main thread because they touch
                // the page's controls.
                Device.BeginInvokeOnMainThread(async () => {

                    var validationResult = await CameraHelper.IsValidPhoto(photo);

                    // A rejected photo ends with an alert and a released guard, and the editor
                    // keeps its previous source.
                    if(validationResult == ValidityPictureEnum.AdultGoreRacyContent)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureMessage, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }
                    else if (validationResult == ValidityPictureEnum.FaceCountIsNotOne)
                    {
                        await DisplayAlert(Properties.Resources.Error, Properties.Resources.RejectPictureProfileMessage, Properties.Resources.Ok);
                        isTapped = false;
                        return;
                    }

                    var stream = await CameraHelper.GetStream(photo);
                    // The lambda returns the same stream instance on every call.
                    editor.Source = ImageSource.FromStream(() => { return stream; });

                    lblRotate.IsVisible = true;
                    lblSave.IsVisible = true;

                    InitRoundCrop();

                    // The guard is released only once the image, the labels and the crop are all
                    // set.
                    isTapped = false;
                });
            });
        }
    }
}
