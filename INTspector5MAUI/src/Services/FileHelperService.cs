using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Ablage der App: Datenbank, Datenblätter, Logs und gespeicherte Dateien liegen im Datenordner (FileSystem.AppDataDirectory).
    /// <br/>Databasepath und Datasheetpath sind derselbe Ordner, damit FileHelper dort liest, wo er schreibt.
    /// </summary>
    public class FileHelperService : IFileHelperService
    {
        private static readonly string TAG = "INTspector5MAUI.Services.FileHelperService";

        public string RENTADEX_Databasepath()
        {
            return FileSystem.AppDataDirectory;
        }

        public string RENTADEX_Datasheetpath()
        {
            return FileSystem.AppDataDirectory;
        }

        /// <summary>
        /// Speichert die Datei path unter filename mit der Endung extension im Datenordner
        /// </summary>
        /// <param name="path">vollständiger Pfad der zu speichernden Datei</param>
        /// <param name="filename">Name der gespeicherten Datei</param>
        /// <param name="extension">Endung der gespeicherten Datei</param>
        public void RENTADEX_SaveFile(string path, string filename, string extension)
        {
            try
            {
                // ChangeExtension adds or replaces the extension, e.g. filename "report.txt" with
                // extension "pdf" gives "report.pdf" in the data folder.
                string target = Path.Combine(RENTADEX_Datasheetpath(), Path.ChangeExtension(filename, extension));
                // Overwrites a file of the same name; failures are only logged, and the caller
                // gets no signal.
                File.Copy(path, target, true);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RENTADEX_SaveFile", ex);
            }
        }
    }
}
