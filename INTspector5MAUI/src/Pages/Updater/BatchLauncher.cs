using System.Diagnostics;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages.Updater
{
    /// <summary>
    /// Startet die Batchdateien des Updaters (Spannung ein/aus, Programmieren) aus dem Ordner UpdaterConfig
    /// </summary>
    public static class BatchLauncher
    {
        private static readonly string TAG = "INTspector5MAUI.Pages.Updater.BatchLauncher";

        /// <summary>
        /// Führt die Batchdatei aus und wartet auf ihr Ende
        /// </summary>
        /// <param name="fileName">Name der Batchdatei im Ordner UpdaterConfig (Dokumente)</param>
        /// <returns>true, wenn die Datei ohne Fehler gelaufen ist</returns>
        public static async Task<bool> LaunchExecutable(string fileName)
        {
            try
            {
                // Batch files are looked up only in Documents/UpdaterConfig. A missing file is
                // logged and returns false instead of throwing.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "UpdaterConfig");
                string path = Path.Combine(folder, fileName);
                if (!File.Exists(path))
                {
                    INTError.LogEintragen(TAG + " " + path + " nicht vorhanden");
                    return false;
                }

                // die Kommandozeile des Systems: cmd.exe unter Windows, sonst sh
                var startInfo = new ProcessStartInfo(OperatingSystem.IsWindows() ? "cmd.exe" : "sh", (OperatingSystem.IsWindows() ? "/c " : "") + "\"" + path + "\"")
                {
                    // Running in the config folder lets relative paths inside the batch file
                    // resolve against it.
                    WorkingDirectory = folder,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using Process process = Process.Start(startInfo);
                if (process == null)
                    return false;
                await process.WaitForExitAsync();
                // Only exit code 0 counts as success. A null process or any exception also gives
                // false.
                return process.ExitCode == 0;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".LaunchExecutable", ex);
            }
            return false;
        }
    }
}
