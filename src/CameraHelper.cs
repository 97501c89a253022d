/*
 * Permission checks, taking or picking a photo, and photo validation. A camera photo arrives as a
 * MediaFile and a picked one as a FileResult. Both public IsValidPhoto overloads open the photo's
 * stream and hand it to one private check, which uses the Computer Vision client from
 * VisionServiceHelper. CheckAndRequestReadMediaImagesPermission uses the same check-then-request
 * pattern as the camera check.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Pelberia.Mobile
{
    public static class CameraHelper
    {
        public static async Task<bool> CheckAndRequestCameraPermission()
        {
            // The request runs only when the current status is not Granted, because ||
            // short-circuits. The result is false if the user refuses.
            return await Permissions.CheckStatusAsync<Permissions.Camera>() == PermissionStatus.Granted
                   || await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted;
        }

        public static async Task<bool> CheckAndRequestReadMediaImagesPermission()
        {
            return await Permissions.CheckStatusAsync<Permissions.Photos>() == PermissionStatus.Granted
                   || await Permissions.RequestAsync<Permissions.Photos>() == PermissionStatus.Granted;
        }

        public static Task<MediaFile> TakePhoto()
        {
            return CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions());
        }

        public static Task<FileResult> ChoosePhoto()
        {
            return MediaPicker.PickPhotoAsync();
        }

        public static Task<Stream> GetStream(MediaFile photo)
        {
            // GetStream is synchronous, so its result is wrapped in an already completed task.
            return Task.FromResult(photo.GetStream());
        }

        // No resizing without the platform: returns an in-memory copy
        public static async Task<Stream> ResizeImageToSmall(FileResult photo)
        {
            return new MemoryStream((await photo.OpenReadAsync()).ToByteArray());
        }

        public static Task<ValidityPictureEnum> IsValidPhoto(MediaFile photo, bool checkFaceCount = true)
        {
            // Camera photos can skip the face-count rule by passing checkFaceCount false; picked
            // photos always have it checked.
            return IsValidPhoto(photo.GetStream(), checkFaceCount);
        }

        public static async Task<ValidityPictureEnum> IsValidPhoto(FileResult photo)
        {
            return await IsValidPhoto(await photo.OpenReadAsync(), true);
        }

        // Computer Vision: adult, gory or racy content, then exactly one face
        private static async Task<ValidityPictureEnum> IsValidPhoto(Stream stream, bool checkFaceCount)
        {
            // With no client configured, the photo is accepted without any analysis.
            var client = VisionServiceHelper.CreateClient();
            if (client == null)
            {
                return ValidityPictureEnum.Valid;
            }

            var analysis = await client.AnalyzeImageInStreamAsync(stream, new List<VisualFeatureTypes?> { VisualFeatureTypes.Adult, VisualFeatureTypes.Faces });
            // The content flags are checked first, so a racy photo with no face reports
            // AdultGoreRacyContent, not FaceCountIsNotOne.
            if (analysis.Adult.IsAdultContent || analysis.Adult.IsGoryContent || analysis.Adult.IsRacyContent)
            {
                return ValidityPictureEnum.AdultGoreRacyContent;
            }

            // Zero faces, or two or more, fail. For example, a group photo with 3 faces gives
            // FaceCountIsNotOne unless the face check is off.
            return checkFaceCount && analysis.Faces.Count != 1 ? ValidityPictureEnum.FaceCountIsNotOne : ValidityPictureEnum.Valid;
        }
    }
}
