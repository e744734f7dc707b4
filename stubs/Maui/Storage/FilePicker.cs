// Stand-in for Microsoft.Maui.Storage.FilePicker, PickOptions and FilePickerFileType (MAUI Essentials):
// the host answers with a path, or nothing.
using Microsoft.Maui.Devices;

namespace Microsoft.Maui.Storage
{
    public interface IFilePicker
    {
        Task<FileResult> PickAsync(PickOptions options = null);
    }

    public static class FilePicker
    {
        public static IFilePicker Default { get; } = new HostFilePicker();

        public static Task<FileResult> PickAsync(PickOptions options = null) => Default.PickAsync(options);

        sealed class HostFilePicker : IFilePicker
        {
            public async Task<FileResult> PickAsync(PickOptions options = null)
            {
                string[] types = options?.FileTypes?.Value?.ToArray() ?? Array.Empty<string>();
                string path = await HostUser.AskAsync("pickfile", options?.PickerTitle, null, null, null, types);
                return string.IsNullOrEmpty(path) ? null : new FileResult(path);
            }
        }
    }

    public class PickOptions
    {
        public static PickOptions Default => new PickOptions();

        public string PickerTitle { get; set; }
        public FilePickerFileType FileTypes { get; set; }
    }

    public class FilePickerFileType
    {
        readonly IDictionary<DevicePlatform, IEnumerable<string>> fileTypes;

        /// <summary>
        /// A platform missing from fileTypes gives Value no types here, unlike MAUI, which throws
        /// PlatformNotSupportedException.
        /// </summary>
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes) => this.fileTypes = fileTypes;

        // The file types of the host's platform.
        public IEnumerable<string> Value
            => fileTypes != null && fileTypes.TryGetValue(DeviceInfo.Platform, out var types) ? types : Array.Empty<string>();
    }
}
