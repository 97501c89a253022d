// Stand-in for Xamarin.Essentials: permissions answer the status the host or a test has set (granted unless told otherwise);
// the photo picker hands back the file named in MediaPicker.PhotoPath, or null as a cancelled pick does.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public static PermissionStatus Status { get; set; } = PermissionStatus.Granted;

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission => Task.FromResult(Status);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission => Task.FromResult(Status);

        public abstract class BasePermission { }

        public class Camera : BasePermission { }

        public class Photos : BasePermission { }
    }

    public static class MediaPicker
    {
        public static string PhotoPath { get; set; }

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(PhotoPath == null ? null : new FileResult(PhotoPath));
    }
}
