// Stand-in for Microsoft.Maui.Storage.FileBase, FileResult and ReadOnlyFile (MAUI Essentials): a file on disk.
namespace Microsoft.Maui.Storage
{
    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; set; }
        /// <summary>
        /// Null unless set; MAUI derives it from the file's extension.
        /// </summary>
        public string ContentType { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath) { }
    }
}
