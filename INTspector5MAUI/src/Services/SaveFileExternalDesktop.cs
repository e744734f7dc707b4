/*
 * Stores the app's files on the desktop below the device-data folder returned by
 * App.fh.RENTADEX_GetDevicePath: each device folder sits directly beneath it, and system files are
 * copied into it from "_system". GetDevicePath is the shared step that combines the base path with
 * a folder name and creates the folder, and both create methods build their file path on it. Every
 * method catches its own exceptions, reports them to INTError.ErrEintrag under TAG plus the method
 * name, and then returns null or false instead of throwing.
 */
using INTspector5MAUI.Interfaces;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Speichert die Dateien der App auf dem Desktop im Datenordner: ein Ordner je Gerät unter "_data"
    /// (der Ordner, in dem FileHelper die Gerätedaten sucht), Systemdateien aus "_system".
    /// </summary>
    public class SaveFileExternalDesktop : ISaveFileExternal
    {
        private static readonly string TAG = "INTspector5MAUI.Services.SaveFileExternalDesktop";

        /// <summary>
        /// Ordner der Gerätedaten im Datenordner
        /// </summary>
        private static string GetBasePath()
        {
            // Queried on every call rather than cached.
            return App.fh.RENTADEX_GetDevicePath();
        }

        public async Task<string> CreateFolderAndTextFileAsync(string folder, string file, string content)
        {
            try
            {
                string path = await GetDevicePath(folder);
                path = Path.Combine(path, file);
                // Appends when the file already exists and creates it otherwise; a null folder
                // path from GetDevicePath makes Path.Combine throw, which ends in the catch and a
                // null result.
                await File.AppendAllTextAsync(path, content);
                return path;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CreateFolderAndTextFileAsync", ex);
            }
            return null;
        }

        public async Task<string> CreateFolderAndPDFFileAsync(string folder, string file, MemoryStream stream)
        {
            try
            {
                string path = await GetDevicePath(folder);
                path = Path.Combine(path, file);
                // Rewinds the stream so content just written into it is copied from its start; the
                // stream stays open and belongs to the caller.
                stream.Position = 0;
                // File.Create truncates an existing file, so unlike the text method a PDF replaces
                // any earlier file of that name.
                using (FileStream fileStream = File.Create(path))
                {
                    await stream.CopyToAsync(fileStream);
                }
                return path;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CreateFolderAndPDFFileAsync", ex);
            }
            return null;
        }

        public string GetRealPathFromUri(string uri)
        {
            // auf dem Desktop sind es schon Dateipfade
            return uri;
        }

        public bool FileExists(string folder, string file)
        {
            try
            {
                // Only checks; unlike GetDevicePath it never creates the folder.
                return File.Exists(Path.Combine(GetBasePath(), folder, file));
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".FileExists", ex);
            }
            return false;
        }

        public Task<string> GetWritePermission_Android()
        {
            // auf dem Desktop ist keine Berechtigung nötig
            return Task.FromResult("");
        }

        public bool ChangeFolderName(string oldDir, string newDir)
        {
            try
            {
                string oldPath = Path.Combine(GetBasePath(), oldDir);
                string newPath = Path.Combine(GetBasePath(), newDir);
                // Plain string comparison, so renaming to the same name succeeds without touching
                // the disk.
                if (oldPath == newPath)
                {
                    return true;
                }
                // Moves only when the source exists and the target is free; renaming onto an
                // existing folder falls through and returns false.
                if (Directory.Exists(oldPath) && !Directory.Exists(newPath))
                {
                    Directory.Move(oldPath, newPath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ChangeFolderName", ex);
            }
            return false;
        }

        public Task<string> CopySystemFile(string name)
        {
            try
            {
                string source = App.fh.GetFilePath("_system", "", name);
                if (File.Exists(source))
                {
                    // The copy lands in the base folder itself, not in a device folder, and
                    // overwrites an earlier copy; a missing source yields null.
                    string target = Path.Combine(GetBasePath(), name);
                    File.Copy(source, target, true);
                    return Task.FromResult(target);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CopySystemFile", ex);
            }
            return Task.FromResult<string>(null);
        }

        public Task<string> GetDevicePath(string folder)
        {
            try
            {
                string path = Path.Combine(GetBasePath(), folder);
                // Creates the folder on first use; later calls just return the combined path.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return Task.FromResult(path);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetDevicePath", ex);
            }
            return Task.FromResult<string>(null);
        }
    }
}
