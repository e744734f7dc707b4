using System.IO;
using System.Threading.Tasks;

namespace INTspector5MAUI.Interfaces
{
    /// <summary>
    /// Speichert die Dateien der App (Protokolle, Parameter-, Demo- und PDF-Dateien) in einem Geräteordner der Plattform
    /// </summary>
    public interface ISaveFileExternal
    {
        /// <summary>
        /// Legt den Ordner folder an und hängt content an die Textdatei file an. Rückgabe: Pfad der Datei
        /// </summary>
        Task<string> CreateFolderAndTextFileAsync(string folder, string file, string content);

        /// <summary>
        /// Legt den Ordner folder an und schreibt die PDF-Datei file. Rückgabe: Pfad der Datei
        /// </summary>
        Task<string> CreateFolderAndPDFFileAsync(string folder, string file, MemoryStream stream);

        /// <summary>
        /// Wandelt den Pfad einer Datei in einen lesbaren Pfad um
        /// </summary>
        string GetRealPathFromUri(string uri);

        /// <summary>
        /// Synchronous, unlike the create methods, so callers can check for a file without
        /// awaiting.
        /// </summary>
        bool FileExists(string folder, string file);

        /// <summary>
        /// Fragt die Schreibberechtigung für den Geräteordner an (nur Android)
        /// </summary>
        Task<string> GetWritePermission_Android();

        /// <summary>
        /// Benennt den Geräteordner oldDir in newDir um
        /// </summary>
        bool ChangeFolderName(string oldDir, string newDir);

        /// <summary>
        /// Kopiert eine Systemdatei (Diagnose.log, Data.log) in den Ordner der Systemdateien. Rückgabe: Pfad der Kopie
        /// </summary>
        Task<string> CopySystemFile(string name);

        /// <summary>
        /// Pfad des Geräteordners folder
        /// </summary>
        Task<string> GetDevicePath(string folder);
    }
}
