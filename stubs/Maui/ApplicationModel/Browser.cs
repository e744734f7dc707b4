// Stand-in for Microsoft.Maui.ApplicationModel.Browser (MAUI Essentials): the host says what would open.
namespace Microsoft.Maui.ApplicationModel
{
    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri)
        {
            HostUser.Open("browser", uri);
            return Task.FromResult(true);
        }

        public static Task<bool> OpenAsync(Uri uri) => OpenAsync(uri?.ToString());
    }
}
