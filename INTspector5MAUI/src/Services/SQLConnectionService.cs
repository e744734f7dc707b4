using System.Reflection;
using SQLite;
using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Öffnet die SQLite-Dateien der App im Datenordner (FileSystem.AppDataDirectory).
    /// <br/>Fehlt eine Datenbank, deren SQL-Skript die App mitliefert (diagnose.kdb aus Resources/Raw/diagnose.sql),
    /// wird sie aus dem Skript angelegt.
    /// </summary>
    public class SQLConnectionService : ISQLConnectionService
    {
        private static readonly string TAG = "INTspector5MAUI.Services.SQLConnectionService";

        /// <summary>
        /// Verbindung zur Datenbank dbName im Datenordner
        /// </summary>
        /// <param name="dbName">Dateiname, z.B. diagnose.kdb</param>
        /// <returns></returns>
        public SQLiteConnection GetConnection(string dbName)
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, dbName);
            // Checked before the connection opens, because opening creates the file, which would
            // then always exist.
            bool isNew = !File.Exists(path);

            SQLiteConnection connection = new SQLiteConnection(path);

            if (isNew)
            {
                // The script name follows the database name, e.g. diagnose.kdb looks for a
                // resource ending in diagnose.sql.
                string script = ReadScript(Path.ChangeExtension(dbName, ".sql"));
                if (script != null)
                {
                    try
                    {
                        // sqlite3_exec runs every statement of the script in one call and stops at
                        // the first one that fails.
                        int result = SQLitePCL.raw.sqlite3_exec(connection.Handle, script);
                        if (result != SQLitePCL.raw.SQLITE_OK)
                        {
                            // Wraps the result code and SQLite's own message in an
                            // SQLiteException, so the catch below handles it like any other
                            // failure.
                            throw SQLiteException.New((SQLite3.Result)result, SQLitePCL.raw.sqlite3_errmsg(connection.Handle).utf8_to_string());
                        }
                    }
                    catch (Exception)
                    {
                        // keine halbe Datenbank liegen lassen, beim nächsten Öffnen neu anlegen
                        connection.Close();
                        File.Delete(path);
                        // Rethrows so the caller never gets a connection to a partly built
                        // database.
                        throw;
                    }
                }
            }

            return connection;
        }

        /// <summary>
        /// Liest das mitgelieferte SQL-Skript (eingebettete Ressource der App), null wenn es keins gibt
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string ReadScript(string fileName)
        {
            try
            {
                Assembly assembly = typeof(SQLConnectionService).Assembly;
                // Matched by suffix because manifest names carry the namespace and folder as a
                // prefix; if several names match, the first one is used.
                string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(fileName));
                if (resourceName != null)
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ReadScript", ex);
            }
            // Also null when reading fails; the new database then stays empty.
            return null;
        }
    }
}
