// Stand-in for CommunityToolkit.Maui.Storage.FileSaver: the host answers with the path to save to, or nothing.
namespace CommunityToolkit.Maui.Storage
{
    public interface IFileSaver
    {
        Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default);
        Task<FileSaverResult> SaveAsync(string initialPath, string fileName, Stream stream, CancellationToken cancellationToken = default);
    }

    public static class FileSaver
    {
        public static IFileSaver Default { get; } = new HostFileSaver();

        public static Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default)
            => Default.SaveAsync(fileName, stream, cancellationToken);

        sealed class HostFileSaver : IFileSaver
        {
            public Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken = default)
                => SaveAsync(null, fileName, stream, cancellationToken);

            public async Task<FileSaverResult> SaveAsync(string initialPath, string fileName, Stream stream, CancellationToken cancellationToken = default)
            {
                try
                {
                    string path = await Microsoft.Maui.HostUser.AskAsync("savefile", fileName, initialPath, null, null, null);
                    if (string.IsNullOrEmpty(path))
                        return new FileSaverResult(null, new OperationCanceledException("Operation cancelled."));
                    if (Directory.Exists(path))
                        path = Path.Combine(path, fileName);
                    using (var output = File.Create(path))
                        await stream.CopyToAsync(output, cancellationToken);
                    return new FileSaverResult(path, null);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is OperationCanceledException)
                {
                    return new FileSaverResult(null, ex);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the toolkit's FileSaverResult, this stub has no EnsureSuccess method; callers can
    /// only test IsSuccessful or read Exception.
    /// </summary>
    public record FileSaverResult(string FilePath, Exception Exception)
    {
        public bool IsSuccessful => Exception == null;
    }
}
