namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Eine Version der Versionshinweise (SELECT DISTINCT Version, Datum FROM AppReleaseNotes).
    /// </summary>
    public class AppVersion
    {
        public string Version { get; set; }
        /// <summary>
        /// Datum is kept as the text stored in the table.
        /// </summary>
        public string Datum { get; set; }
    }
}
