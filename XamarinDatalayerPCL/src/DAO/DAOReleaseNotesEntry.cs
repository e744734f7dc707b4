namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zeile der Tabelle AppReleaseNotes (ein Eintrag der Versionshinweise; Key ist der Übersetzungsschlüssel, Typ die Art des Eintrags).
    /// </summary>
    public class DAOReleaseNotesEntry
    {
        public int ID { get; set; }
        public string AppVariante_ID { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// The date is kept as text exactly as read; it is not parsed here.
        /// </summary>
        public string Datum { get; set; }
        public int Typ { get; set; }
        public string Key { get; set; }
    }
}
