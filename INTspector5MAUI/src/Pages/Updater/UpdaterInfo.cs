namespace INTspector5MAUI.Pages.Updater
{
    /// <summary>
    /// Daten eines Updatevorgangs: Quelle, Ordner, Status und die alten und neuen Werte der Geräteparameter
    /// (1/2 Seriennummer, 7 Softwareversion, 500 Fertigungsstatus, 504 PE-Nummer)
    /// </summary>
    public class UpdaterInfo
    {
        /// <summary>
        /// Source, ConfigPath and Mode are kept by clear(). The caller sets Source just before
        /// clearing.
        /// </summary>
        public string Source = "";
        public string LastStatus = "";
        public string ConfigPath = "";
        public string DeviceDirName = "";
        public string DeviceParaDirname = "";
        public string ParameterFile = "";
        public EnumUpdaterMode Mode = EnumUpdaterMode.Parameterupdate;

        /// <summary>
        /// The _alt fields keep the values from the first reading after clear(), and the _neu
        /// fields those from the latest one. The serial number is high * 65536 + low, e.g. high 2
        /// and low 100 give 131172.
        /// </summary>
        public int p1_Seriennummer_low;
        public int p1_Seriennummer_low_neu;
        public int p2_Seriennumemr_high;
        public int p2_Seriennumemr_high_neu;
        public int p7_SVersion_major_alt;
        public int p7_SVersion_minor_alt;
        public int p7_SVersion_major_neu;
        public int p7_SVersion_minor_neu;
        public int p500_Fertigungsstatus;
        public int p504_PE_nummer_low_alt;
        public int p504_PE_nummer_low_neu;

        /// <summary>
        /// Setzt die Werte des Geräts zurück (vor dem Lesen eines neuen Geräts)
        /// </summary>
        public void clear()
        {
            // Zeroing the old version and PE number makes the next reading count as the first one.
            LastStatus = "";
            DeviceDirName = "";
            DeviceParaDirname = "";
            ParameterFile = "";
            p1_Seriennummer_low = 0;
            p1_Seriennummer_low_neu = 0;
            p2_Seriennumemr_high = 0;
            p2_Seriennumemr_high_neu = 0;
            p7_SVersion_major_alt = 0;
            p7_SVersion_minor_alt = 0;
            p7_SVersion_major_neu = 0;
            p7_SVersion_minor_neu = 0;
            p500_Fertigungsstatus = 0;
            p504_PE_nummer_low_alt = 0;
            p504_PE_nummer_low_neu = 0;
        }

        /// <summary>
        /// Name des Geräteordners im Updater-Ordner: die PE-Nummer des Geräts
        /// </summary>
        public string getDirectoryName()
        {
            // Gives "0" while the PE number has not been read.
            return p504_PE_nummer_low_alt.ToString();
        }
    }
}
