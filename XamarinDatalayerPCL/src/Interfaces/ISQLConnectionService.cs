using SQLite;

namespace XamarinDatalayerPCL.Interfaces
{
    /// <summary>
    /// Öffnet eine SQLite-Datenbank der App, von der Plattform bereitgestellt.
    /// </summary>
    public interface ISQLConnectionService
    {
        /// <summary>
        /// Each platform decides where the database named dbName lives.
        /// </summary>
        SQLiteConnection GetConnection(string dbName);
    }
}
