// Stand-in for Microsoft.Maui.Media.MediaPicker (MAUI Essentials): the host answers with a photo's path, or nothing.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media
{
    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public interface IMediaPicker
    {
        bool IsCaptureSupported { get; }
        Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null);
        Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null);
    }

    public static class MediaPicker
    {
        public static IMediaPicker Default { get; } = new HostMediaPicker();

        sealed class HostMediaPicker : IMediaPicker
        {
            /// <summary>
            /// Capture is always reported as supported, and capturing asks the host just as picking
            /// does, where MAUI opens the camera.
            /// </summary>
            public bool IsCaptureSupported => true;

            public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Ask(options);

            public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Ask(options);

            static async Task<FileResult> Ask(MediaPickerOptions options)
            {
                string path = await HostUser.AskAsync("pickphoto", options?.Title, null, null, null, null);
                return string.IsNullOrEmpty(path) ? null : new FileResult(path);
            }
        }
    }
}
