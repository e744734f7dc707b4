/*
 * Stores the details a user enters for each device in the local SQLite database, where a device is
 * identified by DP_ID, article number and serial number together. The getters read through
 * getDevice and fall back to PTC sensor types when no row exists. The setters go through change,
 * which finds the row or inserts one with PTC types and empty texts, applies a single field and
 * writes the whole row back. Each database call catches its exception and logs it through
 * INTError.ErrEintrag instead of passing it on.
 */
using SQLite;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;

namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// Lokale Datenbank der App (lokal.db): die Angaben des Benutzers zu einem Gerät (Sensortypen Motor/Heißgas/Öl,
    /// Kunde, Standort, Anlage, Bezeichnung), je Gerät über DP_ID, Artikelnummer und Seriennummer gefunden.
    /// Die Tabelle legt sie selbst an.
    /// </summary>
    public class LocalDatabase
    {
        /// <summary>
        /// Prefix for log entries; each catch appends the name of its own method.
        /// </summary>
        readonly string TAG = "XamarinDatalayerPCL.DBs.LocalDatabase";

        public const string LOKALE_DATENBANK = "lokal.db";

        /// <summary>
        /// Stays null if the constructor fails; later calls then fail inside their try blocks and
        /// only log the error.
        /// </summary>
        SQLiteConnection database;

        public LocalDatabase(ISQLConnectionService impl)
        {
            try
            {
                database = impl.GetConnection(LOKALE_DATENBANK);
                // CreateTable adds the table for DAODevice when it is missing and keeps existing
                // rows, so it can run on every construction.
                database.CreateTable<DAODevice>();
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".LocalDatabase", ex);
            }
        }

        /// <summary>
        /// Das Gerät, null wenn es noch nicht gespeichert ist
        /// </summary>
        public DAODevice getDevice(int dpId, int artikelNr, int seriennr)
        {
            try
            {
                // All three keys must match; FindWithQuery yields the first matching row or null,
                // so duplicate rows return only one of them.
                return database.FindWithQuery<DAODevice>("SELECT * FROM [Geraet] WHERE DP_ID = ? AND Artikelnr = ? AND Seriennr = ?", dpId, artikelNr, seriennr);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".getDevice", ex);
            }
            // Reached only after a logged failure, so callers cannot tell a failed read from a
            // device that is not stored yet.
            return null;
        }

        /// <summary>
        /// Inserts without checking for an existing row with the same keys; getOrAddDevice does
        /// that check first.
        /// </summary>
        public void addDevice(int dpId, int artikelNr, int seriennr, EnumMotorTyp motorTyp, EnumEinzelTyp heissgasTyp, EnumEinzelTyp oelTyp, string bezeichnung, string kunde, string standort, string anlage)
        {
            try
            {
                database.Insert(new DAODevice()
                {
                    DP_ID = dpId,
                    Artikelnr = artikelNr,
                    Seriennr = seriennr,
                    Motortyp = motorTyp,
                    HeissgasTyp = heissgasTyp,
                    OelTyp = oelTyp,
                    Bezeichnung = bezeichnung,
                    kunde = kunde,
                    standort = standort,
                    anlage = anlage
                });
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".addDevice", ex);
            }
        }

        /// <summary>
        /// Speichert Kunde, Standort, Anlage und Bezeichnung des Geräts
        /// </summary>
        public void updateDeviceDescriptions(DAODevice device)
        {
            try
            {
                // Writes only the four text fields, matched by Id, so device must be a stored row;
                // the sensor types stay as stored, and an unknown Id changes nothing.
                database.Execute("UPDATE [Geraet] SET kunde = ?, standort = ?, anlage = ?, Bezeichnung = ? WHERE Id = ?",
                    device.kunde, device.standort, device.anlage, device.Bezeichnung, device.Id);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".updateDeviceDescriptions", ex);
            }
        }

        public int getMotorTyp(int dpId, int artikelNr, int seriennr)
        {
            DAODevice device = getDevice(dpId, artikelNr, seriennr);
            // Example: with no row for DP_ID 5, article 100 and serial 7, this returns
            // (int)EnumMotorTyp.PTC, the same as a stored PTC device.
            return device != null ? (int)device.Motortyp : (int)EnumMotorTyp.PTC;
        }

        public int getHeissgasTyp(int dpId, int artikelNr, int seriennr)
        {
            DAODevice device = getDevice(dpId, artikelNr, seriennr);
            return device != null ? (int)device.HeissgasTyp : (int)EnumEinzelTyp.PTC;
        }

        public int getOelTyp(int dpId, int artikelNr, int seriennr)
        {
            DAODevice device = getDevice(dpId, artikelNr, seriennr);
            return device != null ? (int)device.OelTyp : (int)EnumEinzelTyp.PTC;
        }

        /// <summary>
        /// Each setter first stores an unknown device with PTC types and empty texts, then saves
        /// it, so setting one field persists a whole row.
        /// </summary>
        public void setMotorTyp(int dpId, int artikelNr, int seriennr, EnumMotorTyp typ) => change(dpId, artikelNr, seriennr, device => device.Motortyp = typ);

        public void setHeissgasTyp(int dpId, int artikelNr, int seriennr, EnumEinzelTyp typ) => change(dpId, artikelNr, seriennr, device => device.HeissgasTyp = typ);

        public void setOelTyp(int dpId, int artikelNr, int seriennr, EnumEinzelTyp typ) => change(dpId, artikelNr, seriennr, device => device.OelTyp = typ);

        public void setKunde(int dpId, int artikelNr, int seriennr, string kunde) => change(dpId, artikelNr, seriennr, device => device.kunde = kunde);

        public void setStandort(int dpId, int artikelNr, int seriennr, string standort) => change(dpId, artikelNr, seriennr, device => device.standort = standort);

        public void setAnlage(int dpId, int artikelNr, int seriennr, string anlage) => change(dpId, artikelNr, seriennr, device => device.anlage = anlage);

        public void setBezeichnung(int dpId, int artikelNr, int seriennr, string bezeichnung) => change(dpId, artikelNr, seriennr, device => device.Bezeichnung = bezeichnung);

        /// <summary>
        /// Das gespeicherte Gerät; ist es noch nicht gespeichert, wird es mit PTC-Sensoren angelegt
        /// </summary>
        private DAODevice getOrAddDevice(int dpId, int artikelNr, int seriennr)
        {
            DAODevice device = getDevice(dpId, artikelNr, seriennr);
            if (device == null)
            {
                addDevice(dpId, artikelNr, seriennr, EnumMotorTyp.PTC, EnumEinzelTyp.PTC, EnumEinzelTyp.PTC, "", "", "", "");
                // Read back after inserting, because the inserted object stays inside addDevice
                // and Update needs a row object that carries its Id.
                device = getDevice(dpId, artikelNr, seriennr);
            }
            return device;
        }

        /// <summary>
        /// Ändert das gespeicherte Gerät (legt es bei Bedarf an) und speichert es
        /// </summary>
        private void change(int dpId, int artikelNr, int seriennr, Action<DAODevice> setValue)
        {
            // Lookup, change and save are separate calls with no transaction around them.
            DAODevice device = getOrAddDevice(dpId, artikelNr, seriennr);
            setValue(device);
            update(device);
        }

        private void update(DAODevice device)
        {
            try
            {
                // Update matches by primary key and writes every mapped column, so all stored
                // fields are overwritten with those of device.
                database.Update(device);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".update", ex);
            }
        }
    }
}
