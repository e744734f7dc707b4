using SQLite;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Gerätedaten; zugleich die Zeile der lokalen Datenbank (Tabelle Geraet), in der die Angaben des Benutzers
    /// zu einem Gerät (Sensortypen, Kunde, Standort, Anlage, Bezeichnung) je DP_ID, Artikelnr und Seriennr liegen.
    /// </summary>
    [Table("Geraet")]
    public class DAODevice
    {
        /// <summary>
        /// Local row key that SQLite assigns on insert. It is separate from DP_ID, Artikelnr and
        /// Seriennr, which identify the device.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int DP_ID { get; set; }
        public int Artikelnr { get; set; }
        public int Seriennr { get; set; }

        public EnumMotorTyp Motortyp { get; set; }
        public EnumEinzelTyp HeissgasTyp { get; set; }
        public EnumEinzelTyp OelTyp { get; set; }

        public string Bezeichnung { get; set; }
        public string kunde { get; set; }
        public string standort { get; set; }
        public string anlage { get; set; }

        /// <summary>
        /// Properties marked [Ignore] are not stored in the Geraet table. After a row is loaded
        /// they hold their defaults again, so PE_Filenummer is back to "0".
        /// </summary>
        [Ignore]
        public EnumDeviceTyp DeviceTyp { get; set; }
        /// <summary>
        /// Nummer der Konfigurationsdatei (Parameter 926), "0" solange sie nicht gelesen ist
        /// </summary>
        [Ignore]
        public string PE_Filenummer { get; set; } = "0";
        [Ignore]
        public string DiagnoseBuildNr { get; set; }
    }
}
