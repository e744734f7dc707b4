// Stand-in for Microsoft.Maui.Storage.FileSystem (MAUI Essentials): the app's folders lie under
// INTSPECTOR5_HOME (default ~/.local/share/INTspector5).
namespace Microsoft.Maui.Storage
{
    public interface IFileSystem
    {
        string AppDataDirectory { get; }
        string CacheDirectory { get; }
        Task<Stream> OpenAppPackageFileAsync(string filename);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new FileSystemImplementation();

        public static string AppDataDirectory => Current.AppDataDirectory;
        public static string CacheDirectory => Current.CacheDirectory;
        public static Task<Stream> OpenAppPackageFileAsync(string filename) => Current.OpenAppPackageFileAsync(filename);

        internal static string Home
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("INTSPECTOR5_HOME");
                if (string.IsNullOrEmpty(home))
                    home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "INTspector5");
                return home;
            }
        }

        sealed class FileSystemImplementation : IFileSystem
        {
            public string AppDataDirectory => Directory.CreateDirectory(Home).FullName;

            public string CacheDirectory => Directory.CreateDirectory(Path.Combine(Home, "cache")).FullName;

            // The app package's files are those beside the program.
            public Task<Stream> OpenAppPackageFileAsync(string filename)
                => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
        }
    }
}
