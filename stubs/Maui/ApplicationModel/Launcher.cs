// Stand-in for Microsoft.Maui.ApplicationModel.Launcher (MAUI Essentials): the host says what would open.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.ApplicationModel
{
    public static class Launcher
    {
        /// <summary>
        /// Nothing opens here: the host only reports the URI, and the result is always true.
        /// </summary>
        public static Task<bool> OpenAsync(string uri)
        {
            HostUser.Open("launcher", uri);
            return Task.FromResult(true);
        }

        public static Task<bool> OpenAsync(Uri uri) => OpenAsync(uri?.ToString());

        public static Task<bool> OpenAsync(OpenFileRequest request)
        {
            HostUser.Open("launcher", request?.File?.FullPath);
            return Task.FromResult(true);
        }
    }

    public class OpenFileRequest
    {
        public OpenFileRequest() { }

        public OpenFileRequest(string title, ReadOnlyFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }
        public ReadOnlyFile File { get; set; }
    }
}
