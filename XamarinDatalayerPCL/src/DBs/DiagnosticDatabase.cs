/*
 * Wraps one SQLite connection to the diagnosis database and answers read-only lookups for devices,
 * device families and their versions, per-device parameter and menu settings, translated texts,
 * error lists, display pages, telegram and PDF info, logs, release notes, demo data and parameter
 * metadata. A constructor opens the connection through the injected connection service. Every
 * query method then reads through that shared connection, and Close ends it, so Close must come
 * last. Rows from two tables are read into nested helper classes, whose string columns are turned
 * into enum lists, doubles and Version objects before they reach callers. Translations are cached
 * in memory by SetDictionary and read back by GetLocalizedStringDictionary, which falls back to
 * per-key database queries. Nearly every method catches its own exceptions, logs most of them
 * through the error helper and returns null, zero, false or an empty list instead of throwing.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using XamarinDatalayerPCL.DAO;
using System.Globalization;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DBs
{
    /// <summary>
    /// State is the connection, the log tag and the translation cache. All query methods read from
    /// the connection field, which stays null if opening failed; in that case each query's catch
    /// block logs a NullReferenceException and the method returns its fallback value.
    /// </summary>
    public class DiagnosticDatabase
    {
        #region Attribute
        /// <summary>
        /// Der Attribut database, der für das Erreichen der Datenbank Funktion zuständig ist.
        /// </summary>
        SQLiteConnection database;
        /// <summary>
        /// Prefix for each log entry written through Misc.INTError.ErrEintrag; each method appends
        /// its own name so the entry shows which lookup raised the exception.
        /// </summary>
        readonly string TAG = "XamarinDatalayerPCL.DBs.DiagnosticDatabase";

        /// <summary>
        /// Translation cache keyed by Uebersetzungs_ID, with the text of one language as the value.
        /// It starts empty, is refilled only by SetDictionary and is read only by
        /// GetLocalizedStringDictionary. With the one-argument constructor it stays empty until
        /// SetDictionary is called, so every lookup goes to the database until then.
        /// </summary>
        Dictionary<string, string> languageDict = new Dictionary<string, string>();

        #endregion Attribute

        /// <summary>
        /// Open the Diagnose Datenbank
        /// </summary>
        /// <param name="impl"></param>
        public DiagnosticDatabase(Interfaces.ISQLConnectionService impl)
        {
            // If the connection service throws, the exception is logged and database stays null,
            // so the object is still created and later queries fail inside their own catch blocks.
            try
            {
                database = impl.GetConnection(Misc.Helpers.DIAGNOSE_DATENBANK);
            }
            catch (Exception ex)
            {

                Misc.INTError.ErrEintrag(TAG + ".DiagnosticDatabase", ex);
            }
        }

        /// <summary>
        /// Open the Diagnose Datenbank
        /// </summary>
        /// <param name="impl"></param>
        /// <param name="language"></param>
        public DiagnosticDatabase(Interfaces.ISQLConnectionService impl, string language)
        {
            try
            {
                database = impl.GetConnection(Misc.Helpers.DIAGNOSE_DATENBANK);

                // SetDictionary runs only after the connection is open; if GetConnection throws,
                // this line is skipped and the cache stays empty.
                SetDictionary(language);
            }
            catch (Exception ex)
            {

                Misc.INTError.ErrEintrag(TAG + ".DiagnosticDatabase", ex);
            }
        }

        /// <summary>
        /// Function to close the Database
        /// </summary>
        public void Close()
        {
            try
            {
                // Closing clears neither the connection field nor languageDict. Cached
                // translations stay readable through GetLocalizedStringDictionary, but its
                // database fallback and every other query still go through the same closed
                // connection object.
                database.Close();
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".Close", ex);
            }
        }

        /// <summary>
        /// Function the get the Version of the Datenbank
        /// </summary>
        /// <returns></returns>
        public int GetVersion()
        {
            // Starts at 0, so a failed query yields version 0, the same value as a stored 0.
            int ver = 0;

            try
            {
                // ExecuteScalar reads the first column of the first row, so if DBVersion holds
                // several rows only the first one's Version is returned.
                ver = database.ExecuteScalar<int>("SELECT Version FROM [DBVersion]", "");
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + "GetVersion", ex);
            }
            return ver;
        }

        /// <summary>
        /// Function to get a DeviceObj wia ArtikelNr
        /// </summary>
        /// <param name="artikelNr"></param>
        /// <returns></returns>
        public DAODeviceList GetDevice(string artikelNr)
        {
            // LIKE without wildcards matches the whole value but ignores ASCII case, so "abc-1"
            // finds "ABC-1"; a '%' or '_' inside artikelNr still acts as a wildcard.
            string query = "SELECT * FROM [Geraete] WHERE [ArtikelNr] LIKE ?";
            object[] lArgs = new object[] { artikelNr };

            DAODeviceList device = null;

            try
            {
                // FindWithQuery maps the first result row onto DAODeviceList and yields null when
                // no row matches, so null means either not found or a failed query.
                device = database.FindWithQuery<DAODeviceList>(query, lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDevice", ex);

            }

            return device;
        }

        /// <summary>
        /// Function to get a DeviceObj wia ArtikelNr & AppVariante
        /// </summary>
        /// <param name="artikelNr"></param>
        /// <param name="AppVariante"></param>
        /// <returns></returns>
        public DAODeviceList GetDevice(string artikelNr, int AppVariante)
        {
            // Only artikelNr is bound; the info1 filter digit is written into each query text
            // according to the app variant.
            object[] lArgs = new object[] { artikelNr };

            DAODeviceList device = null;

            try
            {
                // Each known variant selects one digit that must occur anywhere in info1: KNX 6,
                // Touch 1, APP 7, Tunneling 8, BACnet 9, Demo 2. Because the test is '%digit%', an
                // info1 of "16" qualifies for both Touch and KNX. A variant value outside these
                // six runs no query, and the method returns null.
                switch (AppVariante)
                {
                    case (int)EnumSingleInfo.KNX:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%6%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Touch:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%1%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.APP:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%7%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Tunneling:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%8%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.BACnet:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%9%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Demo:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%2%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                }

            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDevice", ex);
            }
            return device;
        }

        /// <summary>
        /// Function to get a DeviceObj wia ArtikelNr, familyID & AppVariante
        /// </summary>
        /// <param name="artikelNr"></param>
        /// <param name="FamID"></param>
        /// <param name="AppVariante"></param>
        /// <returns></returns>
        public DAODeviceList GetDevice(string artikelNr, int FamID, int AppVariante)
        {
            // artikelNr binds to the first '?' and FamID to the second, so the order in this array
            // must follow the order of the placeholders in every query below.
            object[] lArgs = new object[] { artikelNr, FamID };

            DAODeviceList device = null;

            try
            {
                // Uses the same variant-to-digit choice as the two-argument overload. FAM_ID LIKE
                // ? with an integer compares the text forms, so FamID 12 matches a stored 12 but
                // not 120. Unknown variants leave device null.
                switch (AppVariante)
                {
                    case (int)EnumSingleInfo.KNX:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%6%' AND [ArtikelNr] LIKE ? AND [FAM_ID] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Touch:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%1%' AND [ArtikelNr] LIKE ? AND [FAM_ID] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.APP:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%7%' AND [ArtikelNr] LIKE ? AND [FAM_ID] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Tunneling:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%8%' AND [ArtikelNr] LIKE ? AND [FAM_ID] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.BACnet:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%9%' AND [ArtikelNr] LIKE ? AND [FAM_ID] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Demo:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%2%' AND [ArtikelNr] LIKE ? AND [FAM_ID] LIKE ?", lArgs);
                        break;
                }
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDevice", ex);

            }
            return device;
        }
        /// <summary>
        /// Function to get a DeviceObj via Familie ID
        /// </summary>
        /// <param name="FamID"></param>
        /// <param name="AppVariante"></param>
        /// <returns></returns>
        public DAODeviceList GetDeviceViaFamID(int FamID, int AppVariante)
        {
            // Only the family id is bound, and every branch also requires Basis = 1, so rows with
            // any other Basis value are never returned.
            object[] lArgs = new object[] { FamID };

            DAODeviceList device = null;

            try
            {
                // The KNX branch compares Fam_ID with '=' while the others use LIKE; for an
                // integer argument both forms match the same stored integer. No row, an unknown
                // variant or a failure all give null.
                switch (AppVariante)
                {
                    case (int)EnumSingleInfo.KNX:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%6%' AND [Fam_ID]  = ? AND [Basis] = 1 ", lArgs);
                        break;
                    case (int)EnumSingleInfo.Touch:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%1%' AND [Fam_ID] LIKE ? AND [Basis] = 1", lArgs);
                        break;
                    case (int)EnumSingleInfo.APP:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%7%' AND [Fam_ID] LIKE ? AND [Basis] = 1", lArgs);
                        break;
                    case (int)EnumSingleInfo.Tunneling:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%8%' AND [Fam_ID] LIKE ? AND [Basis] = 1", lArgs);
                        break;
                    case (int)EnumSingleInfo.BACnet:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%9%' AND [Fam_ID] LIKE ? AND [Basis] = 1", lArgs);
                        break;
                    case (int)EnumSingleInfo.Demo:
                        device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%2%' AND [Fam_ID] LIKE ? AND [Basis] = 1", lArgs);
                        break;
                }

            }
            catch (Exception ex)
            {
                // Logs under the GetDevice tag, the same tag the device lookups above use.
                Misc.INTError.ErrEintrag(TAG + ".GetDevice", ex);

            }
            return device;
        }

        /// <summary>
        /// Function to get a DeviceObj via Geraete_ID
        /// </summary>
        /// <param name="Geraete_ID"></param>
        /// <returns></returns>
        public DAODeviceList GetDeviceViaDeviceID(int Geraete_ID)
        {
            DAODeviceList device = null;

            try
            {
                // The id is compared with '=', so only the exact Geraete_ID matches; null when
                // absent or on failure, logged under the GetDevice tag.
                object[] lArgs = new object[] { Geraete_ID };
                device = database.FindWithQuery<DAODeviceList>("SELECT * FROM [Geraete] WHERE Geraete_ID = ? ", lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDevice", ex);

            }

            return device;
        }
        /// <summary>
        /// Function to get a List of Device for the Device Documentation
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DAODeviceList> GetDevicesForDocumentation(bool isSortierungArtikelName, int AppVariante)
        {
            // Stays null when the query throws, so callers get null rather than an empty sequence
            // on failure; a query that matches nothing returns an empty list instead.
            IEnumerable<DAODeviceList> lGeraete = null;

            try
            {
                string selectOption;


                // SQLite parameters cannot name columns, so the ORDER BY column is appended to the
                // SQL text; it is always one of these two literals.
                if (isSortierungArtikelName)
                {
                    selectOption = "ArtikelName";
                }
                else
                {
                    selectOption = "ArtikelNr";
                }

                // Only Geraete_ID, ArtikelNr, ArtikelName and Fam_ID are selected, so other
                // DAODeviceList properties keep their default values. The default branch returns
                // every device unfiltered and also leaves out Fam_ID.
                switch (AppVariante)
                {
                    case (int)EnumSingleInfo.KNX:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName, Fam_ID FROM [Geraete] WHERE [info1] LIKE '%6%' ORDER BY " + selectOption);
                        break;
                    case (int)EnumSingleInfo.Touch:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName, Fam_ID FROM [Geraete] WHERE [info1] LIKE '%1%' ORDER BY " + selectOption);
                        break;
                    case (int)EnumSingleInfo.APP:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName, Fam_ID FROM [Geraete] WHERE [info1] LIKE '%7%' ORDER BY " + selectOption);
                        break;
                    case (int)EnumSingleInfo.Tunneling:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName, Fam_ID FROM [Geraete] WHERE [info1] LIKE '%8%' ORDER BY " + selectOption);
                        break;
                    case (int)EnumSingleInfo.BACnet:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName, Fam_ID FROM [Geraete] WHERE [info1] LIKE '%9%' ORDER BY " + selectOption);
                        break;
                    case (int)EnumSingleInfo.Demo:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName, Fam_ID FROM [Geraete] WHERE [info1] LIKE '%2%' ORDER BY " + selectOption);
                        break;
                    default:
                        lGeraete = database.Query<DAODeviceList>("SELECT Geraete_ID, ArtikelNr, ArtikelName FROM [Geraete] ORDER BY " + selectOption);
                        break;


                }


            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + "GetDevicesForDocumentation", ex);

            }
            return lGeraete;
        }

        /// <summary>
        /// Function to get a List of possible Devices via starts wit criteria ArtikelNr
        /// </summary>
        /// <returns></returns>
        public List<DAODeviceList> GetPossibleDeviceList(string artikelNr)
        {
            // Null on failure; otherwise a list, which may be empty.
            List<DAODeviceList> plDiagnoseGeraete = null;

            try
            {
                string query = "SELECT * FROM [Geraete] WHERE [ArtikelNr] LIKE ?";
                // Wrapping the text in '%' makes this a contains search: "123" becomes "%123%" and
                // matches "A1234" as well as "123", ignoring ASCII case. An empty artikelNr gives
                // "%%", which matches every non-null ArtikelNr.
                object[] lArgs = new object[] { "%" + artikelNr + "%" };
                plDiagnoseGeraete = database.Query<DAODeviceList>(query, lArgs);

            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetPossibleDeviceList", ex);

            }
            return plDiagnoseGeraete;
        }
        /// <summary>
        /// Function to get a List of possible Devices via starts wit criteria ArtikelNr
        /// </summary>
        /// <returns></returns>
        public List<DAODeviceList> GetPossibleDeviceList(string artikelNr, int AppVariante)
        {
            List<DAODeviceList> plDiagnoseGeraete = null;

            try
            {
                // Same contains pattern as the one-argument overload, combined with the variant's
                // info1 digit.
                object[] lArgs = new object[] { "%" + artikelNr + "%" };
                // Unlike GetDevicesForDocumentation there is no default branch, so an unknown
                // variant returns null rather than an unfiltered list.
                switch (AppVariante)
                {
                    case (int)EnumSingleInfo.KNX:
                        plDiagnoseGeraete = database.Query<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%6%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Touch:
                        plDiagnoseGeraete = database.Query<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%1%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.APP:
                        plDiagnoseGeraete = database.Query<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%7%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Tunneling:
                        plDiagnoseGeraete = database.Query<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%8%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.BACnet:
                        plDiagnoseGeraete = database.Query<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%9%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                    case (int)EnumSingleInfo.Demo:
                        plDiagnoseGeraete = database.Query<DAODeviceList>("SELECT * FROM [Geraete] WHERE [info1] LIKE '%2%' AND [ArtikelNr] LIKE ?", lArgs);
                        break;
                }

            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetPossibleDeviceList", ex);

            }
            return plDiagnoseGeraete;
        }

        /// <summary>
        /// Function to get a device family Obj via GeraeteFam_ID
        /// </summary>
        /// <param name="deviceFamilyID"></param>
        /// <returns></returns>
        public DAODeviceFamily GetDeviceFamiliy(int deviceFamilyID)
        {
            // The integer id is compared by LIKE against the column's text form, so 5 matches 5
            // but not 15 or 50; the first matching family or null is returned.
            string query = "SELECT * FROM [GeraeteFamilie] WHERE [GeraeteFam_ID] LIKE ?";
            object[] lArgs = new object[] { deviceFamilyID };

            DAODeviceFamily deviceFamily = null;

            try
            {
                deviceFamily = database.FindWithQuery<DAODeviceFamily>(query, lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamily", ex);

            }

            return deviceFamily;
        }

        /// <summary>
        /// Function to get a device family Obj via Fam_ArtikelNr
        /// </summary>
        /// <param name="FamArtikel"></param>
        /// <returns></returns>
        public DAODeviceFamily GetDeviceFamilyViaFamArtikel(string FamArtikel)
        {
            // Matches Fam_Artikel as a whole, ignoring ASCII case; '%' or '_' in FamArtikel act as
            // wildcards.
            string query = "SELECT * FROM [GeraeteFamilie] WHERE [Fam_Artikel] LIKE ?";
            object[] lArgs = new object[] { FamArtikel };

            DAODeviceFamily deviceFamily = null;

            try
            {
                deviceFamily = database.FindWithQuery<DAODeviceFamily>(query, lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyViaFamArtikel", ex);

            }

            return deviceFamily;
        }
        /// <summary>
        /// Function to get a device family Obj via GeraeteFam_ID
        /// </summary>
        /// <param name="FamID"></param>
        /// <returns></returns>
        public DAODeviceFamily GetDeviceFamilyViaGeraeteFamID(int FamID)
        {
            // Runs the same query as GetDeviceFamiliy and differs only in the log tag.
            string query = "SELECT * FROM [GeraeteFamilie] WHERE [GeraeteFam_ID] LIKE ?";
            object[] lArgs = new object[] { FamID };

            DAODeviceFamily deviceFamily = null;

            try
            {
                deviceFamily = database.FindWithQuery<DAODeviceFamily>(query, lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyViaGeraeteFamID", ex);

            }

            return deviceFamily;
        }
        /// <summary>
        /// function to get the DAOParaDeviceVersion via deviceID
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public DAOParaDeviceVersion GetParaDeviceVersion(int deviceID)
        {
            // The row is first read into the string-based helper class and then converted, because
            // the menu columns hold ';'-separated codes that ConvertToParaDeviceVersion turns into
            // button lists.
            string query = "SELECT * FROM [Para_GeräteVersion] WHERE [Geraete_ID] LIKE ?";
            object[] lArgs = new object[] { deviceID };

            DAOHelpParaDeviceVersion tempParaDeviceVersion = null;
            DAOParaDeviceVersion paraDeviceVersion = null;

            try
            {
                tempParaDeviceVersion = database.FindWithQuery<DAOHelpParaDeviceVersion>(query, lArgs);
                // A missing row gives a null helper, which the conversion passes through as null.
                paraDeviceVersion = ConvertToParaDeviceVersion(tempParaDeviceVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaDeviceVersion", ex);

            }

            return paraDeviceVersion;
        }
        /// <summary>
        /// function to get the DAOParaDeviceVersion via deviceID und FamVersion_ID
        /// </summary>
        /// <param name="Device_ID"></param>
        /// <param name="FamVersion_ID"></param>
        /// <returns></returns>
        public DAOParaDeviceVersion GetParaDeviceVersion(int Device_ID, int FamVersion_ID)
        {
            // Both ids are bound in placeholder order, Device_ID then FamVersion_ID. Only the
            // first matching row is converted.
            string query = "SELECT * FROM [Para_GeräteVersion] WHERE [Geraete_ID] LIKE ? AND [FamVersion_ID] LIKE ?";
            object[] lArgs = new object[] { Device_ID, FamVersion_ID };

            DAOHelpParaDeviceVersion tempParaDeviceVersion = null;
            DAOParaDeviceVersion paraDeviceVersion = null;

            try
            {
                tempParaDeviceVersion = database.FindWithQuery<DAOHelpParaDeviceVersion>(query, lArgs);
                paraDeviceVersion = ConvertToParaDeviceVersion(tempParaDeviceVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaDeviceVersion", ex);

            }

            return paraDeviceVersion;
        }

        /// <summary>
        /// function to get the DAOParaDeviceVersion via FamVersionID
        /// </summary>
        /// <param name="FamVersionID"></param>
        /// <returns></returns>
        public DAOParaDeviceVersion GetParaDeviceVersionViaFamVersionID(int FamVersionID)
        {
            // Takes the first Para_GeräteVersion row of that family version; with no ORDER BY,
            // SQLite decides which row comes first when several match.
            string query = "SELECT * FROM [Para_GeräteVersion] WHERE [FamVersion_ID] LIKE ?";
            object[] lArgs = new object[] { FamVersionID };

            DAOHelpParaDeviceVersion tempParaDeviceVersion = null;
            DAOParaDeviceVersion paraDeviceVersion = null;

            try
            {
                tempParaDeviceVersion = database.FindWithQuery<DAOHelpParaDeviceVersion>(query, lArgs);
                paraDeviceVersion = ConvertToParaDeviceVersion(tempParaDeviceVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaDeviceVersionViaFamVersionID", ex);

            }

            return paraDeviceVersion;
        }

        /// <summary>
        /// function to get the DAOParaDeviceVersion via VisuID und dpID
        /// </summary>
        /// <param name="VisuID"></param>
        /// <param name="dpID"></param>
        /// <returns></returns>
        public DAOParaDeviceVersion GetParaDeviceVersionViaVisuID(int VisuID, int dpID)
        {
            // VisuID binds to VISU_ID and dpID to DP_ID, matching the placeholder order.
            string query = "SELECT * FROM [Para_GeräteVersion] WHERE [VISU_ID] LIKE ? AND  [DP_ID] LIKE ?";
            object[] lArgs = new object[] { VisuID, dpID };

            DAOHelpParaDeviceVersion tempParaDeviceVersion = null;
            DAOParaDeviceVersion paraDeviceVersion = null;

            try
            {
                tempParaDeviceVersion = database.FindWithQuery<DAOHelpParaDeviceVersion>(query, lArgs);
                paraDeviceVersion = ConvertToParaDeviceVersion(tempParaDeviceVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaDeviceVersionViaVisuID", ex);

            }

            return paraDeviceVersion;
        }

        /// <summary>
        /// Function to get all possible DAOParaDeviceVersion via FamVersionID
        /// </summary>
        /// <param name="FamVersionID"></param>
        /// <returns></returns>
        public List<DAOParaDeviceVersion> GetAllPossibleDAOParaDeviceVersion(int FamVersionID)
        {
            // Created before the try, so the caller always receives a list: empty when nothing
            // matches or when the query throws.
            List<DAOParaDeviceVersion> lParaDeviceVersion = new List<DAOParaDeviceVersion>();

            try
            {
                // Ordering by ParaGeraeteVersion_ID returns the entries in id order.
                string query = "SELECT * FROM [Para_GeräteVersion] WHERE [FamVersion_ID] LIKE ? ORDER BY [ParaGeraeteVersion_ID]";
                object[] lArgs = new object[] { FamVersionID };

                IEnumerable<DAOHelpParaDeviceVersion> paraDeviceVersions = database.Query<DAOHelpParaDeviceVersion>(query, lArgs);

                foreach (var pasVe in paraDeviceVersions)
                {
                    // Each row is converted separately. ConvertToParaDeviceVersion catches its own
                    // errors, so a bad value yields a partly filled entry rather than ending the
                    // loop.
                    lParaDeviceVersion.Add(ConvertToParaDeviceVersion(pasVe));
                }

            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllPossibleDAOParaDeviceVersion", ex);

            }

            return lParaDeviceVersion;
        }
        /// <summary>
        /// Function to get all possible DAOParaDeviceVersion via deviceID, FamVersionID, DP_ID und Visu_ID
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="FamVersionID"></param>
        /// <param name="DP_ID"></param>
        /// <param name="Visu_ID"></param>
        /// <returns></returns>
        public List<DAOParaDeviceVersion> GetAllPossibleDAOParaDeviceVersion(int deviceID, int FamVersionID, int DP_ID, int Visu_ID)
        {
            List<DAOParaDeviceVersion> lParaDeviceVersion = new List<DAOParaDeviceVersion>();

            try
            {
                // All four ids must match; the values bind in the order deviceID, FamVersionID,
                // DP_ID, Visu_ID, which is the order of the placeholders.
                string query = "SELECT * FROM [Para_GeräteVersion] WHERE [Geraete_ID] LIKE ? AND [FamVersion_ID] LIKE ? AND [DP_ID] LIKE ? AND [VISU_ID] LIKE ? ORDER BY [ParaGeraeteVersion_ID]";
                object[] lArgs = new object[] { deviceID, FamVersionID, DP_ID, Visu_ID };

                IEnumerable<DAOHelpParaDeviceVersion> paraDeviceVersions = database.Query<DAOHelpParaDeviceVersion>(query, lArgs);

                foreach (var pasVe in paraDeviceVersions)
                {
                    lParaDeviceVersion.Add(ConvertToParaDeviceVersion(pasVe));
                }

            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllPossibleDAOParaDeviceVersion", ex);

            }

            return lParaDeviceVersion;
        }

        /// <summary>
        /// function to get the DAODeviceFamilyVersions via FamVersion_ID
        /// </summary>
        /// <param name="familyID"></param>
        /// <returns></returns>
        public DAODeviceFamilyVersions GetDeviceFamilyVersion(int familyID)
        {
            // FamilieVersionen2 is tried first. The query against FamilieVersionen runs only when
            // this one throws, for example because the table does not exist. A successful query
            // that finds no row does not fall back and returns null.
            string query = "SELECT * FROM [FamilieVersionen2] WHERE [FamVersion_ID] LIKE ?";
            object[] lArgs = new object[] { familyID };

            DAOHelpDeviceFamilyVersions tempFamilyVersion = null;
            DAODeviceFamilyVersions familyVersion = null;

            try
            {
                tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                // Conversion errors are caught inside ConvertToFamilyVersion, so only a failing
                // query reaches the fallback below.
                familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", ex);
                try
                {
                    // Runs the same lookup against FamilieVersionen, reusing the bound argument;
                    // if this also throws, both exceptions are logged and null is returned.
                    query = "SELECT * FROM [FamilieVersionen] WHERE [FamVersion_ID] LIKE ?";
                    tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                    familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
                }
                catch (Exception exe)
                {
                    Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", exe);

                }

            }

            return familyVersion;
        }

        /// <summary>
        /// function to get the DAODeviceFamilyVersions via deviceFamilyID und deviceVersion
        /// </summary>
        /// <param name="familyID"></param>
        /// <param name="deviceVersion"></param>
        /// <returns></returns>
        public DAODeviceFamilyVersions GetDeviceFamilyVersion(int familyID, Version deviceVersion)
        {
            // Finds only the row whose vonVersion text equals the device version; a version that
            // lies inside a range but is not its starting value is not matched by this query.
            string query = "SELECT * FROM [FamilieVersionen2] WHERE [Familie_ID] LIKE ? AND [vonVersion] LIKE ?";
            // Version.ToString gives the dotted text, e.g. new Version(1, 2) becomes "1.2", so the
            // stored text must have the same number of components to match. This line runs outside
            // the try block: a null deviceVersion throws NullReferenceException to the caller.
            object[] lArgs = new object[] { familyID, deviceVersion.ToString() };

            DAOHelpDeviceFamilyVersions tempFamilyVersion = null;
            DAODeviceFamilyVersions familyVersion = null;

            try
            {
                tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", ex);
                try
                {
                    // Fallback table, tried only when the FamilieVersionen2 query throws.
                    query = "SELECT * FROM [FamilieVersionen] WHERE [Familie_ID] LIKE ? AND [vonVersion] LIKE ?";

                    tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                    familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
                }
                catch (Exception exe)
                {
                    Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", exe);

                }

            }

            return familyVersion;
        }


        /// <summary>
        /// function to get the DAODeviceFamilyVersions via deviceFamilyID
        /// </summary>
        /// <param name="familyID"></param>
        /// <param name="Variante"></param>
        /// <returns></returns>
        public DAODeviceFamilyVersions GetDeviceFamilyVersionViaFamilyID(int familyID, int Variante)
        {
            // Returns the first version row of the family; with no ORDER BY, SQLite's row order
            // decides which of several versions that is.
            string query = "SELECT * FROM [FamilieVersionen2] WHERE [Familie_ID] LIKE ?";
            object[] lArgs = new object[] { familyID };

            DAOHelpDeviceFamilyVersions tempFamilyVersion = null;
            DAODeviceFamilyVersions familyVersion = null;

            try
            {
                tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
            }
            catch (Exception ex)
            {

                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", ex);
                try
                {
                    // Falls back to FamilieVersionen under the same rule: only on an exception,
                    // not on an empty result.
                    query = "SELECT * FROM [FamilieVersionen] WHERE [Familie_ID] LIKE ?";
                    tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                    familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
                }
                catch (Exception exe)
                {
                    Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", exe);

                }

            }

            return familyVersion;
        }
        /// <summary>
        /// function to get the DAODeviceFamilyVersions via FamVersion_ID
        /// </summary>
        /// <param name="familyID"></param>
        /// <returns></returns>
        public DAODeviceFamilyVersions GetDeviceFamilyVersionViaFamVersion_ID(int familyID)
        {
            // The value passed as familyID is matched against FamVersion_ID, exactly as in the
            // one-argument GetDeviceFamilyVersion.
            string query = "SELECT * FROM [FamilieVersionen2] WHERE [FamVersion_ID] LIKE ?";
            object[] lArgs = new object[] { familyID };

            DAOHelpDeviceFamilyVersions tempFamilyVersion = null;
            DAODeviceFamilyVersions familyVersion = null;

            try
            {
                tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", ex);
                try
                {
                    query = "SELECT * FROM [FamilieVersionen] WHERE [FamVersion_ID] LIKE ?";
                    tempFamilyVersion = database.FindWithQuery<DAOHelpDeviceFamilyVersions>(query, lArgs);
                    familyVersion = ConvertToFamilyVersion(tempFamilyVersion);
                }
                catch (Exception exe)
                {
                    Misc.INTError.ErrEintrag(TAG + ".GetDeviceFamilyVersion", exe);

                }

            }

            return familyVersion;
        }
        /// <summary>
        /// function to get all DAODeviceFamilyVersions via deviceFamilyID
        /// </summary>
        /// <param name="familyID"></param>
        /// <returns></returns>
        public List<DAODeviceFamilyVersions> GetAllDeviceFamilyVersions(int familyID)
        {
            // Created before the try, so the method never returns null; an empty list comes back
            // when neither table can be read.
            List<DAODeviceFamilyVersions> familyVersions = new List<DAODeviceFamilyVersions>();

            // Sorted by FamVersion_ID, so the versions come back in id order.
            string query = "SELECT * FROM [FamilieVersionen2] WHERE [Familie_ID] LIKE ? ORDER BY [FamVersion_ID]";
            object[] lArgs = new object[] { familyID };

            try
            {
                IEnumerable<DAOHelpDeviceFamilyVersions> tempFamilyVersion = database.Query<DAOHelpDeviceFamilyVersions>(query, lArgs);
                foreach (var famVerr in tempFamilyVersion)
                {
                    familyVersions.Add(ConvertToFamilyVersion(famVerr));
                }

                // Returning here skips the fallback; the code below runs only after an exception.
                return familyVersions;
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllDeviceFamilyVersions", ex);
                try
                {
                    // A fresh list discards any entries the first attempt added before it threw,
                    // so the fallback result is not mixed with rows from FamilieVersionen2.
                    familyVersions = new List<DAODeviceFamilyVersions>();

                    query = "SELECT * FROM [FamilieVersionen] WHERE [Familie_ID] LIKE ? ORDER BY [FamVersion_ID]";
                    IEnumerable<DAOHelpDeviceFamilyVersions> tempFamilyVersion = database.Query<DAOHelpDeviceFamilyVersions>(query, lArgs);
                    foreach (var famVerr in tempFamilyVersion)
                    {
                        familyVersions.Add(ConvertToFamilyVersion(famVerr));
                    }

                    return familyVersions;
                }
                catch (Exception exe)
                {
                    Misc.INTError.ErrEintrag(TAG + ".GetAllDeviceFamilyVersions", exe);

                }

            }


            // Reached only when both attempts threw; it returns whatever the fallback list holds
            // at that point, which is empty if the fallback query itself failed.
            return familyVersions;



        }
        /// <summary>
        /// Singel Parameter data Import <see cref="DAOHelpParaDeviceVersion"/> to "DAOParaDeviceVersion"
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        DAOParaDeviceVersion ConvertToParaDeviceVersion(DAOHelpParaDeviceVersion data)
        {
            // Null input gives null output, so callers can pass FindWithQuery's not-found result
            // straight through.
            DAOParaDeviceVersion paraDeviceVersion = null;
            try
            {
                if (data != null)
                {
                    // The object is assigned before the fields are copied, so if a later step
                    // throws, the catch logs it and the partly filled object is still returned.
                    paraDeviceVersion = new DAOParaDeviceVersion();

                    paraDeviceVersion.ParaGeraeteVersion_ID = data.ParaGeraeteVersion_ID;
                    paraDeviceVersion.Geraete_ID = data.Geraete_ID;
                    paraDeviceVersion.ConfigFile_PE = data.ConfigFile_PE;
                    paraDeviceVersion.FamVersion_ID = data.FamVersion_ID;
                    paraDeviceVersion.Datenblatt = data.Datenblatt;
                    paraDeviceVersion.Variante = data.Variante;
                    paraDeviceVersion.DP_ID = data.DP_ID;
                    paraDeviceVersion.VISU_ID = data.VISU_ID;


                    // Each menu column is a ';'-separated list of numeric codes: "0;3;11" becomes
                    // DiagnosticData, ChangeSingleParameter, DiagnoseMenu. An empty string splits
                    // into one empty item and so yields a single NotImplemented entry. A null
                    // column leaves the menu property untouched.
                    if (data.DiagnoseMenu != null)
                    {
                        var result = data.DiagnoseMenu.Split(';');
                        paraDeviceVersion.DiagnoseMenu = ConvertToButtonList(result);
                    }

                    if (data.ParameterMenu != null)
                    {
                        var result = data.ParameterMenu.Split(';');
                        paraDeviceVersion.ParameterMenu = ConvertToButtonList(result);
                    }

                    // INTstallerMenu and DeviceMenu follow the same rule as the two menus above.
                    if (data.INTstallerMenu != null)
                    {
                        var result = data.INTstallerMenu.Split(';');
                        paraDeviceVersion.INTstallerMenu = ConvertToButtonList(result);
                    }

                    if (data.DeviceMenu != null)
                    {
                        var result = data.DeviceMenu.Split(';');
                        paraDeviceVersion.DeviceMenu = ConvertToButtonList(result);
                    }


                    // The non-standard documentation and link texts and their flag are copied
                    // without conversion.
                    paraDeviceVersion.GerätedokuNoStandard = data.GerätedokuNoStandard;
                    paraDeviceVersion.LinksNoStandard = data.LinksNoStandard;
                    paraDeviceVersion.IsNoStandardlisten = data.IsNoStandardlisten;
                }
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".ConvertToParaDeviceVersion", ex);

            }
            return paraDeviceVersion;

        }
        /// <summary>
        /// Function to split the string array to an button List
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        List<EnumButtonList> ConvertToButtonList(string[] arr)
        {
            // Codes are mapped in input order and duplicates are kept, so "1;1" gives two
            // PDFReport entries.
            List<EnumButtonList> lButtons = new List<EnumButtonList>();

            try
            {
                foreach (var item in arr)
                {
                    // Matching is an exact string comparison. " 1" with a space, "01" or any code
                    // not listed becomes NotImplemented, so the output always has exactly one
                    // entry per split item.
                    switch (item)
                    {
                        case "0":
                            lButtons.Add(EnumButtonList.DiagnosticData);
                            break;
                        case "1":
                            lButtons.Add(EnumButtonList.PDFReport);
                            break;
                        case "2":
                            lButtons.Add(EnumButtonList.FlashCode);
                            break;
                        case "3":
                            lButtons.Add(EnumButtonList.ChangeSingleParameter);
                            break;
                        case "4":
                            lButtons.Add(EnumButtonList.ImportParameterFile);
                            break;
                        case "5":
                            lButtons.Add(EnumButtonList.ExportParameterFile);
                            break;
                        case "6":
                            lButtons.Add(EnumButtonList.RestoreDevice);
                            break;
                        case "7":
                            lButtons.Add(EnumButtonList.INTstallerFeatures);
                            break;
                        case "8":
                            lButtons.Add(EnumButtonList.WriteKPFFile);
                            break;
                        case "9":
                            lButtons.Add(EnumButtonList.ReadKPFFile);
                            break;
                        case "10":
                            lButtons.Add(EnumButtonList.ChangeKPFFile);
                            break;
                        case "11":
                            lButtons.Add(EnumButtonList.DiagnoseMenu);
                            break;
                        case "12":
                            lButtons.Add(EnumButtonList.ParameterMenu);
                            break;
                        case "13":
                            lButtons.Add(EnumButtonList.DeviceInfo);
                            break;
                        case "14":
                            lButtons.Add(EnumButtonList.AIDiagnosis);
                            break;
                        // Codes 100 to 110 map to the FUDummy entries; codes 15 to 99 have no case
                        // and become NotImplemented.
                        case "100":
                            lButtons.Add(EnumButtonList.FUDummyDiagnose);
                            break;
                        case "101":
                            lButtons.Add(EnumButtonList.FUDummyParameter);
                            break;
                        case "102":
                            lButtons.Add(EnumButtonList.FUDummyInbetriebnahme);
                            break;
                        case "103":
                            lButtons.Add(EnumButtonList.FUDummyMonitoring);
                            break;
                        case "104":
                            lButtons.Add(EnumButtonList.FUDummyWartung);
                            break;
                        case "105":
                            lButtons.Add(EnumButtonList.FUDummyParaSettings);
                            break;
                        case "106":
                            lButtons.Add(EnumButtonList.FUDummyIO);
                            break;
                        case "107":
                            lButtons.Add(EnumButtonList.FUDummyAssistent);
                            break;
                        case "108":
                            lButtons.Add(EnumButtonList.FUDummyLoadProfil);
                            break;
                        case "109":
                            lButtons.Add(EnumButtonList.FUDummyCreateProfil);
                            break;
                        case "110":
                            lButtons.Add(EnumButtonList.FUDummyDevInfo);
                            break;
                        default:
                            lButtons.Add(EnumButtonList.NotImplemented);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".ConvertToButtonList", ex);

            }
            return lButtons;
        }
        /// <summary>
        /// Diagnose Familien Version data Import <see cref="DAOHelpDeviceFamilyVersions"/> to "DAODeviceFamilyVersions"
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        DAODeviceFamilyVersions ConvertToFamilyVersion(DAOHelpDeviceFamilyVersions data)
        {
            DAODeviceFamilyVersions familyVersion = null;

            try
            {
                // Returns null for null input, so a not-found row stays null after conversion.
                if (data != null)
                {
                    // Assigned before any parsing, so if a version string below fails to parse,
                    // the catch logs it and returns this object with the fields set up to that
                    // point.
                    familyVersion = new DAODeviceFamilyVersions();
                    familyVersion.Familie_ID = data.Familie_ID;
                    familyVersion.FamVersion_ID = data.FamVersion_ID;

                    // Protocol extension codes "0" to "6" map to enum values in input order;
                    // anything else, including the empty item from an empty column, adds
                    // NotImplemented. Example: "0;4" gives ExtendedEventMemory and
                    // ExtendedEventMemory_64Bit.
                    if (data.Protokollerweiterungen != null)
                    {
                        var result = data.Protokollerweiterungen.Split(';');
                        foreach (var item_2 in result)
                        {
                            switch (item_2)
                            {
                                case "0":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.ExtendedEventMemory);
                                    break;
                                case "1":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.TimeSynchronisation);
                                    break;
                                case "2":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.DP_OnOff);
                                    break;
                                case "3":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.PasswortRequest);
                                    break;
                                case "4":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.ExtendedEventMemory_64Bit);
                                    break;
                                case "5":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.TimeSynchronisation_64Bit);
                                    break;
                                case "6":
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.PasswortRequestWithoutCommand);
                                    break;
                                default:
                                    familyVersion.Protokollerweiterungen.Add(EnumProtocolExtensions.NotImplemented);
                                    break;
                            }

                        }

                    }

                    // Function extension codes "0" to "8" and "100" map the same way, and other
                    // items add NotImplemented. Example: "4;5" gives Flashcode and Warncode.
                    if (data.Funktionserweiterungen != null)
                    {
                        var result = data.Funktionserweiterungen.Split(';');
                        foreach (var item_2 in result)
                        {
                            switch (item_2)
                            {
                                case "0":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.WriteFile);
                                    break;
                                case "1":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.ExtentedData);
                                    break;
                                case "2":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.Link);
                                    break;
                                case "3":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.CostumerSN);
                                    break;
                                case "4":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.Flashcode);
                                    break;
                                case "5":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.Warncode);
                                    break;
                                case "6":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.DRASATORExtendedDevInfo);
                                    break;
                                case "7":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.DoubleReadParameter);
                                    break;
                                case "8":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.NonVisibleSN);
                                    break;
                                case "100":
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.FUDummyParaSearch);
                                    break;
                                default:
                                    familyVersion.Funktionserweiterungen.Add(EnumFunctionalExtensions.NotImplemented);
                                    break;
                            }

                        }
                    }


                    // These string columns are copied unchanged.
                    familyVersion.Fc11 = data.Fc11;
                    familyVersion.Fc12 = data.Fc12;
                    familyVersion.Fc13 = data.Fc13;
                    familyVersion.Fc14 = data.Fc14;
                    familyVersion.Fc15 = data.Fc15;
                    familyVersion.Fc16 = data.Fc16;
                    familyVersion.Fc21 = data.Fc21;
                    familyVersion.Fc22 = data.Fc22;
                    familyVersion.Fc23 = data.Fc23;
                    familyVersion.Fc24 = data.Fc24;
                    familyVersion.Fc25 = data.Fc25;
                    familyVersion.Fc26 = data.Fc26;
                    familyVersion.Fc31 = data.Fc31;
                    familyVersion.Fc32 = data.Fc32;
                    familyVersion.Fc33 = data.Fc33;
                    familyVersion.Fc34 = data.Fc34;
                    familyVersion.Fc35 = data.Fc35;
                    familyVersion.Fc36 = data.Fc36;
                    familyVersion.Fc41 = data.Fc41;
                    familyVersion.Fc42 = data.Fc42;
                    familyVersion.Fc43 = data.Fc43;
                    familyVersion.Fc44 = data.Fc44;
                    familyVersion.Fc45 = data.Fc45;
                    familyVersion.Fc46 = data.Fc46;
                    familyVersion.Fc51 = data.Fc51;
                    familyVersion.Fc52 = data.Fc52;
                    familyVersion.Fc53 = data.Fc53;
                    familyVersion.Fc54 = data.Fc54;
                    familyVersion.Fc55 = data.Fc55;
                    familyVersion.Fc56 = data.Fc56;
                    familyVersion.Fc61 = data.Fc61;
                    familyVersion.Fc62 = data.Fc62;
                    familyVersion.Fc63 = data.Fc63;
                    familyVersion.Fc64 = data.Fc64;
                    familyVersion.Fc65 = data.Fc65;
                    familyVersion.Fc66 = data.Fc66;
                    familyVersion.Wc11 = data.Wc11;
                    familyVersion.Wc12 = data.Wc12;
                    familyVersion.Wc13 = data.Wc13;
                    familyVersion.Wc14 = data.Wc14;
                    familyVersion.Wc15 = data.Wc15;
                    familyVersion.Wc16 = data.Wc16;
                    familyVersion.Wc21 = data.Wc21;
                    familyVersion.Wc22 = data.Wc22;
                    familyVersion.Wc23 = data.Wc23;
                    familyVersion.Wc24 = data.Wc24;
                    familyVersion.Wc25 = data.Wc25;
                    familyVersion.Wc26 = data.Wc26;
                    familyVersion.Wc31 = data.Wc31;
                    familyVersion.Wc32 = data.Wc32;
                    familyVersion.Wc33 = data.Wc33;
                    familyVersion.Wc34 = data.Wc34;
                    familyVersion.Wc35 = data.Wc35;
                    familyVersion.Wc36 = data.Wc36;
                    familyVersion.Wc41 = data.Wc41;
                    familyVersion.Wc42 = data.Wc42;
                    familyVersion.Wc43 = data.Wc43;
                    familyVersion.Wc44 = data.Wc44;
                    familyVersion.Wc45 = data.Wc45;
                    familyVersion.Wc46 = data.Wc46;
                    familyVersion.Wc51 = data.Wc51;
                    familyVersion.Wc52 = data.Wc52;
                    familyVersion.Wc53 = data.Wc53;
                    familyVersion.Wc54 = data.Wc54;
                    familyVersion.Wc55 = data.Wc55;
                    familyVersion.Wc56 = data.Wc56;
                    familyVersion.Wc61 = data.Wc61;
                    familyVersion.Wc62 = data.Wc62;
                    familyVersion.Wc63 = data.Wc63;
                    familyVersion.Wc64 = data.Wc64;
                    familyVersion.Wc65 = data.Wc65;
                    familyVersion.Wc66 = data.Wc66;

                    // Parsed with the invariant culture, so "1.5" reads as 1.5 whatever the device
                    // culture is. A null or non-numeric vonVersion throws here, and bisVersion and
                    // the two Version fields then stay unset.
                    familyVersion.vonVersion = double.Parse(data.vonVersion, CultureInfo.InvariantCulture);

                    // The marker "-->" is stored as 65535. A null bisVersion leaves the property
                    // at its default, and any other text is parsed the same way as vonVersion.
                    if (data.bisVersion == "-->")
                    {
                        familyVersion.bisVersion = 65535d;
                    }
                    else if (data.bisVersion != null)
                    {
                        familyVersion.bisVersion = Double.Parse(data.bisVersion, CultureInfo.InvariantCulture);
                    }

                    // Version(string) needs two to four dot-separated numbers: "2.1.0" parses,
                    // while "2", an empty string or null throws. If vonVersion5 fails, bisVersion5
                    // is skipped as well.
                    familyVersion.vonVersion5 = new Version(data.vonVersion5);
                    familyVersion.bisVersion5 = new Version(data.bisVersion5);
                }
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".ConvertToFamilyVersion", ex);

            }
            return familyVersion;

        }


        /// <summary>
        /// Function to Localized a string ueber die Datenbank
        /// </summary>
        /// <param name="key"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public string GetLocalizedStringScalar(string key, string language)
        {

            // Looks up one translation with up to two queries: first the column for the language's
            // two-letter code, then the en column when that gives null, and finally it returns the
            // key itself. Example: key K with language "fr-FR" reads column fr; if that cell is
            // NULL the en cell is read; if that is NULL too, "K" is returned. Only an exception,
            // such as a null language or one shorter than two characters, leads to null.
            string trans = null;

            try
            {
                string text = key;

                // unterschiedliche Anweisung beim Lokalisieren uber die Datenbank.
                // var ist nicht möglich bei sql query
                string iSO6391LanguageCode = language.Substring(0, 2);
                // Codes other than the ten listed, e.g. "nl" from "nl-NL", read the en column
                // directly. The comparison is case-sensitive, so "DE-de" also falls through to en.
                switch (iSO6391LanguageCode)
                {
                    case "de":
                        // ExecuteScalar yields null when no row has this Uebersetzungs_ID or the
                        // cell is NULL, which triggers the English fallback below.
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT de from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "es":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT es from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "fr":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT fr from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "it":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT it from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "ko":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT ko from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "pt":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT pt from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "ru":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT ru from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "tr":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT tr from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "zh":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT zh from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    case "cs":
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT cs from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                    default:
                        trans = database.ExecuteScalar<string>("SELECT DISTINCT en from [Texte] WHERE Uebersetzungs_ID = ? ", text);
                        break;
                }

                // For requests that already read en, this runs the same query a second time and
                // gets the same null, so the key is returned.
                if (trans == null)
                {
                    trans = database.ExecuteScalar<string>("SELECT DISTINCT en from [Texte] WHERE Uebersetzungs_ID = ? ", text);

                    if (trans == null)
                        return text;

                }
                return trans;
            }
            catch (Exception)
            {
            }
            // Exceptions are caught without logging, so null here means the lookup failed rather
            // than that no text exists.
            return null;
        }

        //2020-03-23 static_TotalSpeedup wenn der key in der dictionary vorhanden ist gebe den value und keine datenbank abfrage
        /// <summary>
        /// Function to localisenter eines strings über das Dictionary
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetLocalizedStringDictionary(string key)
        {

            // On a miss, or when the cached text is null, the English text is fetched from the
            // database through GetLocalizedStringScalar, not the text of the cached language.
            string trans = null;

            try
            {

                // TryGetValue leaves trans null on a miss. A null key throws
                // ArgumentNullException, which the empty catch absorbs, so the method then returns
                // null.
                languageDict.TryGetValue(key, out trans);

                if (trans == null)
                {
                    // GetLocalizedStringScalar already returns the key when no English text
                    // exists, so the check below matters only when that call failed and returned
                    // null. Fetched English texts are not added to the cache, so the same miss
                    // queries the database again next time.
                    trans = GetLocalizedStringScalar(key, "en");
                    if (trans == null)
                        return key;
                }

            }
            catch (Exception)
            {
            }
            return trans;
        }
        /// <summary>
        /// Function to fill the language dictionary for the given language
        /// </summary>
        /// <param name="language"></param>
        public void SetDictionary(string language)
        {

            try
            {
                // Clearing first means a call with a new language replaces the cache instead of
                // mixing two languages.
                languageDict.Clear();
                // The literal "default" is checked before taking two letters, because its first
                // two letters would otherwise select the de column; it loads the English texts.
                if (language == "default")
                {
                    foreach (var text in database.Query<DictonaryEN>("SELECT Uebersetzungs_ID, en from [Texte]"))
                    {
                        // Dictionary.Add throws on a repeated or null Uebersetzungs_ID. The empty
                        // catch then stops the load, leaving the cache with only the rows added so
                        // far.
                        languageDict.Add(text.Uebersetzungs_ID, text.en);
                    }
                }
                else
                {
                    // Uses the same two-letter selection as GetLocalizedStringScalar: "pt-BR"
                    // loads pt and unknown codes load en. A null language, or one shorter than two
                    // characters, throws here and leaves the cache empty.
                    string iSO6391LanguageCode = language.Substring(0, 2);
                    switch (iSO6391LanguageCode)
                    {
                        case "de":
                            // Each branch reads into its own row type because sqlite-net maps
                            // result columns to properties by name, and the language column name
                            // differs per branch.
                            foreach (var text in database.Query<DictonaryDE>("SELECT Uebersetzungs_ID, de from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.de);
                            }
                            break;
                        case "es":
                            foreach (var text in database.Query<DictonaryES>("SELECT Uebersetzungs_ID, es from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.es);
                            }
                            break;
                        case "fr":
                            foreach (var text in database.Query<DictonaryFR>("SELECT Uebersetzungs_ID, fr from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.fr);
                            }
                            break;
                        case "it":
                            foreach (var text in database.Query<DictonaryIT>("SELECT Uebersetzungs_ID, it from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.it);
                            }
                            break;
                        case "ko":
                            foreach (var text in database.Query<DictonaryKO>("SELECT Uebersetzungs_ID, ko from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.ko);
                            }
                            break;
                        case "pt":
                            foreach (var text in database.Query<DictonaryPT>("SELECT Uebersetzungs_ID, pt from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.pt);
                            }
                            break;
                        case "ru":
                            foreach (var text in database.Query<DictonaryRU>("SELECT Uebersetzungs_ID, ru from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.ru);
                            }
                            break;
                        case "tr":
                            foreach (var text in database.Query<DictonaryTR>("SELECT Uebersetzungs_ID, tr from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.tr);
                            }
                            break;
                        case "zh":
                            foreach (var text in database.Query<DictonaryZH>("SELECT Uebersetzungs_ID, zh from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.zh);
                            }
                            break;
                        case "cs":
                            foreach (var text in database.Query<DictonaryCS>("SELECT Uebersetzungs_ID, cs from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.cs);
                            }
                            break;
                        default:
                            // Unknown codes load the English column, like the "default" case
                            // above.
                            foreach (var text in database.Query<DictonaryEN>("SELECT Uebersetzungs_ID, en from [Texte]"))
                            {
                                languageDict.Add(text.Uebersetzungs_ID, text.en);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        ////<!---------------------------------- Datenbank Abfrage für Fehlermeldungen -------------------------------------------->

        /// <summary>
        /// Funtion um das FehlerlistenObj zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="fehlernummer"></param>
        /// <returns></returns>
        public Fehlerliste GetFehlerlisteObj(int dp_id, int fehlernummer)
        {
            try
            {
                // Returns the first error-list row for this DP_ID and error number, or null when
                // none exists or the query throws.
                object[] lArgs = new object[] { dp_id, fehlernummer };
                return database.FindWithQuery<Fehlerliste>("SELECT * FROM [Fehlerliste] WHERE DP_ID = ? AND Fehlernummer = ? ", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + "GetFehlerlisteObj", exe);
            }

            return null;
        }

        /// <summary>
        /// Funtion um das ErwFSpeicherObj zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="visu_id"></param>
        /// <param name="sensornummer"></param>
        /// <returns></returns>
        public ErwFSpeicher GetErwFSpeicherObj(int dp_id, int visu_id, int sensornummer)
        {
            try
            {
                // sensornummer is shifted by one before it is matched against PositionInListe:
                // sensornummer 0 looks up position 1, and sensornummer 4 looks up position 5.
                object[] lArgs = new object[] { dp_id, visu_id, sensornummer + 1 };
                return database.FindWithQuery<ErwFSpeicher>("SELECT * FROM [ErwFSpeicherInfo] WHERE DP_ID = ? AND Visu_ID = ? AND PositionInListe = ? ", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + "GetErwFSpeicherObj", exe);
            }

            return null;
        }
        /// <summary>
        /// Funtion um das FehlerFreierWertObj zu bekommen
        /// </summary>
        /// <param name="fw_id"></param>
        /// <returns></returns>
        public FehlerFreierWert GetFehlerFreierWertObj(int fw_id)
        {
            try
            {
                object[] lArgs = new object[] { fw_id };
                // Looks up by FW_ID alone; null on no match or failure.
                return database.FindWithQuery<FehlerFreierWert>("SELECT * FROM [FehlerFreierWert] WHERE FW_ID = ? ", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + "GetFehlerFreierWertObj", exe);
            }

            return null;
        }


        /// <summary>
        /// Function zum bekommen der Release Notes
        /// </summary>
        /// <param name="AppVariante"></param>
        /// <param name="AppVersion"></param>
        /// <returns></returns>
        public IEnumerable<DAOReleaseNotesEntry> GetAllReleaseNotes(int AppVariante, string AppVersion)

        {
            try
            {
                // AppVariante_ID is matched as text containing the variant number: 1 becomes
                // "%1%", which matches "1" but also "10" or "21".
                string stringAppVariante = "%" + AppVariante.ToString() + "%";


                object[] lArgs = new object[] { stringAppVariante, AppVersion };
                // Version must match exactly with '=', unlike the variant, and rows come back in
                // ID order. Null means the query failed; an empty list means there are no notes.
                return database.Query<DAOReleaseNotesEntry>("SELECT * FROM [AppReleaseNotes] WHERE AppVariante_ID LIKE ? AND Version=? ORDER BY [ID]", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllReleaseNotes", exe);
            }

            return null;

        }
        /// <summary>
        /// Function zum bekommen der Eintrage für die Versions View
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DAOReleaseNotesEntry> GetAllReleaseNotesTypes(int AppVariante, string AppVersion, int ReleaseNotesTyp)

        {
            try
            {
                string stringAppVariante = "%" + AppVariante.ToString() + "%";

                // Typ is bound as the integer third parameter; the other filters are the same as
                // in GetAllReleaseNotes.
                object[] lArgs = new object[] { stringAppVariante, AppVersion, ReleaseNotesTyp };
                return database.Query<DAOReleaseNotesEntry>("SELECT * FROM [AppReleaseNotes] WHERE AppVariante_ID LIKE ? AND Version=? AND Typ = ? ORDER BY [ID]", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllReleaseNotesTypes", exe);
            }

            return null;

        }

        /// <summary>
        /// Function zum bekommen der Eintrage für die Auswahl der Versionen
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AppVersion> GetAllAppVersions(int AppVariante)
        {
            try
            {
                string stringAppVariante = "%" + AppVariante.ToString() + "%";

                object[] lArgs = new object[] { stringAppVariante };
                // DISTINCT applies to the pair Version and Datum, so one version stored with two
                // different dates appears twice. Results are sorted descending by Version.
                return database.Query<AppVersion>("SELECT DISTINCT Version, Datum FROM [AppReleaseNotes] WHERE AppVariante_ID LIKE ? ORDER BY [Version] DESC", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllAppVersions", exe);
            }

            return null;
        }


        ////<!---------------------------------- Datenbank Abfrage für Visu -------------------------------------------->

        /// <summary>
        /// Funtion um balle Seiten eines Geräts zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="visuID"></param>
        /// <param name="VonSeite"></param>
        /// <returns></returns>
        public List<Seite> GetSeitenZuGeraet(int dp_id, int visuID, int VonSeite)
        {
            List<Seite> seiten = null;
            try
            {
                // Returns pages with Position from 0 up to 99 in Position order; the lower bound 0
                // is bound as the third argument.
                object[] lArgs = new object[] { dp_id, visuID, 0 };
                seiten = database.Query<Seite>("SELECT * FROM [Seite] WHERE DP_ID = ? AND Visu_ID= ? AND Position >= ? AND Position < 100 ORDER BY Position", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetSeitenZuGeraet", exe);
            }

            return seiten;
        }

        /// <summary>
        /// Funtion um balle Seiten eines Geräts zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="visuID"></param>
        /// <param name="VonSeite"></param>
        /// <returns></returns>
        public List<Seite> GetSeitenZuGeraetExt(int dp_id, int visuID, int VonSeite)
        {
            List<Seite> seiten = null;
            try
            {
                // Same as GetSeitenZuGeraet but with no upper limit, so positions of 100 and more
                // are included; failures are logged under the same tag.
                object[] lArgs = new object[] { dp_id, visuID, 0 };
                seiten = database.Query<Seite>("SELECT * FROM [Seite] WHERE DP_ID = ? AND Visu_ID= ? AND Position >= ? ORDER BY Position", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetSeitenZuGeraet", exe);
            }

            return seiten;
        }

        /// <summary>
        /// Funtion um balle Infos einer bestimmten Seite  eines Geräts zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="visuID"></param>
        /// <param name="Seite"></param>
        /// <returns></returns>
        public Seite GetGeraeteInfoAusSeiten(int dp_id, int visuID, int Seite)
        {
            DAO.Seite seiteInfo = null;
            try
            {
                object[] lArgs = new object[] { dp_id, visuID, Seite };
                // Position is compared with '=', so this yields the page at exactly that position,
                // or the first such row if several exist.
                seiteInfo = database.FindWithQuery<DAO.Seite>("SELECT * FROM [Seite] WHERE DP_ID = ? AND Visu_ID= ? AND Position = ? ORDER BY Position", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetGeraeteInfoAusSeiten", exe);
            }

            return seiteInfo;
        }

        /// <summary>
        /// Funtion um balle Addressen einer bestimmten Seite  eines Geräts zu bekommen
        /// </summary>
        /// <param name="idSeite"></param>
        /// <returns></returns>
        public List<TelegrammInfo> GetTelegrammInfoZuSeite(int idSeite)
        {
            List<TelegrammInfo> telInfos = null;
            try
            {
                object[] lArgs = new object[] { idSeite };
                // Entries for one page, sorted by PositionAufSeite; null on failure.
                telInfos = database.Query<TelegrammInfo>("SELECT * FROM [TelegrammInfo] WHERE Seite_ID = ? ORDER BY PositionAufSeite", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetTelegrammInfoZuSeite", exe);
            }

            return telInfos;
        }
        //<!---------------------------------- Datenbank Aufruf Para Telegramm Berechnung  ----------------------------------------->
        public TelegrammInfo GetTelegrammInfoBerechnung(int dp_id, int visu_id, int tel_id, int tel_val)
        {
            // Finds the first telegram entry for the given DP_ID, Visu_ID, Tel_ID and Tel_Val,
            // restricted to rows whose Anzeigetyp_ID is 7, 8, 28 or 30; null when none matches.
            TelegrammInfo telInfo = null;

            try
            {
                object[] lArgs = new object[] { dp_id, visu_id, tel_id, tel_val };
                telInfo = database.FindWithQuery<TelegrammInfo>("SELECT * FROM [TelegrammInfo] WHERE DP_ID = ? AND Visu_ID = ? AND Tel_ID = ? AND Tel_Val = ? AND Anzeigetyp_ID IN (7, 8, 28, 30)", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetTelegrammInfoBerechnung", exe);
            }

            return telInfo;
        }

        /// <summary>
        /// Reads the entry by TelegrammInfo_ID through Query and takes element 0. An unknown id
        /// makes the list empty, so indexing throws ArgumentOutOfRangeException, which is logged
        /// before null is returned.
        /// </summary>
        public TelegrammInfo GetTelegrammInfoZuID(int IDTelegrammInfo)
        {
            TelegrammInfo telInfo = null;

            try
            {
                object[] lArgs = new object[] { IDTelegrammInfo };
                telInfo = database.Query<TelegrammInfo>("SELECT * FROM [TelegrammInfo] WHERE TelegrammInfo_ID = ?", lArgs)[0];

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetTelegrammInfoZuID", exe);
            }

            return telInfo;
        }

        /// <summary>
        /// Answers whether at least one telegram entry exists for DP_ID, Visu_ID and display type;
        /// all matching rows are loaded just to count them. A failing query also yields false.
        /// </summary>
        public bool HasTelegrammInfoZuDisplayTyp(int DP_ID, int VisuID, int DisplayTyp)
        {
            bool telInfo = false;

            try
            {
                object[] lArgs = new object[] { DP_ID, VisuID, DisplayTyp };
                if (database.Query<TelegrammInfo>("SELECT * FROM [TelegrammInfo] WHERE DP_ID = ? AND Visu_ID = ? AND Anzeigetyp_ID = ?", lArgs).Count > 0)
                    telInfo = true;
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".HasTelegrammInfoZuDisplayTyp", exe);
            }

            return telInfo;
        }
        //<!---------------------------------- Datenbank Abfrage für Pdfliste -------------------------------------------->

        /// <summary>
        /// Funtion um eine Liste für das PDf zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="visuID"></param>
        /// <returns></returns>
        public List<PdfInfo> GetPdfInfoZuSeite(int dp_id, int visuID)
        {
            List<PdfInfo> pdfInfos = null;
            try
            {
                object[] lArgs = new object[] { dp_id, visuID };
                // Sorted by PDFBlock_ID first and by PositionAufSeite within each block, so
                // entries of one block stay together.
                pdfInfos = database.Query<PdfInfo>("SELECT * FROM [PDFInfo] WHERE DP_ID = ? AND Visu_ID = ? ORDER BY PDFBlock_ID, PositionAufSeite", lArgs);
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetPdfInfoZuSeite", exe);
            }

            return pdfInfos;
        }

        //<!---------------------------------- Datenbank Aufruf LogListe -->

        /// <summary>
        /// Funtion um die LogInfo Liste zu bekommen
        /// </summary>
        /// <param name="dp_id"></param>
        /// <param name="visu_id"></param>
        /// <returns></returns>
        public List<LogInfo> GetLogInfoObjects(int dp_id, int visu_id)
        {
            try
            {
                object[] lArgs = new object[] { dp_id, visu_id };
                // All log entries of one DP_ID and Visu_ID in PositionInListe order; null only on
                // failure.
                return database.Query<LogInfo>("SELECT * FROM [LogInfo] WHERE DP_ID = ? AND Visu_ID = ? Order by PositionInListe", lArgs);
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetLogInfoObjects", exe);
            }
            return null;
        }

        /// <summary>
        /// Funtion um ein LogInfo Obj zu bekommen
        /// </summary>
        /// <param name="loginfo_id"></param>
        /// <returns></returns>
        public LogInfo GetLogInfoObj(int loginfo_id)
        {
            try
            {
                object[] lArgs = new object[] { loginfo_id };
                // Returns a single log entry by its id, or null.
                return database.FindWithQuery<LogInfo>("SELECT * FROM [LogInfo] WHERE LogInfo_ID = ? ", lArgs);
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetLogInfoObj", exe);
            }
            return null;
        }

        ////<!---------------------------------- Datenbank Aufruf Universelle Diagrammanzeige (SpeedUp) -->
        /// <summary>
        /// Funtion um Daten für Statusliste bekommen
        /// </summary>
        /// <returns></returns>
        public List<StatusUniversell> GetStatusUniversellObj()
        {
            try
            {
                // Returns the whole StatusUniversell table in ID order, with no filter.
                return database.Query<StatusUniversell>("SELECT * FROM [StatusUniversell] Order by [ID]");
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetStatusUniversellObj", exe);
            }
            return null;
        }

        /// <summary>
        /// Returns the whole DiagrammUniversell table in DiagrammInfo_ID order; the overload below
        /// picks one entry by the same id.
        /// </summary>
        public List<DiagrammUniversell> GetDiagrammUniversellObj()
        {
            try
            {
                return database.Query<DiagrammUniversell>("SELECT * FROM [DiagrammUniversell] Order by [DiagrammInfo_ID]");
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDiagrammUniversellObj", exe);
            }
            return null;
        }
        /// <summary>
        /// Auswahl_ID is matched against DiagrammInfo_ID; null when absent or on failure.
        /// </summary>
        public DiagrammUniversell GetDiagrammUniversellObj(int Auswahl_ID)
        {
            try
            {
                object[] lArgs = new object[] { Auswahl_ID };
                return database.FindWithQuery<DiagrammUniversell>("SELECT * FROM [DiagrammUniversell] WHERE DiagrammInfo_ID = ? ", lArgs);
            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDiagrammUniversellObj", exe);
            }
            return null;
        }



        ////<!---------------------------------- Datenbank Aufruf Demo -->

        /// <summary>
        /// Funtion um alle Geräte und dazugehörigen Daten zu bekommen
        /// </summary>
        /// <param name="isSortierungName"></param>
        /// <param name="AppVariante"></param>
        /// <returns></returns>
        public List<DAODemoDeviceList> GetDemoDevices(bool isSortierungName, int AppVariante)
        {
            List<DAODemoDeviceList> DAOlGeraete = null;

            try
            {
                string selectOption;
                // Starts empty, so an unknown variant leaves the pattern as '%%', which matches
                // every demo device whose Filter is not NULL.
                string filterVariante = "";


                if (isSortierungName)
                {
                    selectOption = "ArtikelName";
                }
                else
                {
                    selectOption = "ArtikelNr";
                }

                // Uses the same variant-to-digit mapping as the queries on Geraete, applied here
                // to the Filter column.
                switch (AppVariante)
                {
                    case (int)EnumSingleInfo.KNX:
                        filterVariante = "6";
                        break;
                    case (int)EnumSingleInfo.Touch:
                        filterVariante = "1";
                        break;
                    case (int)EnumSingleInfo.APP:
                        filterVariante = "7";
                        break;
                    case (int)EnumSingleInfo.Tunneling:
                        filterVariante = "8";
                        break;
                    case (int)EnumSingleInfo.BACnet:
                        filterVariante = "9";
                        break;
                    case (int)EnumSingleInfo.Demo:
                        filterVariante = "2";
                        break;

                }

                // Example: Touch sorted by name builds "... WHERE [Filter] LIKE '%1%' ORDER BY
                // ArtikelName". Null is returned only when the query throws.
                DAOlGeraete = database.Query<DAODemoDeviceList>("SELECT * FROM [DemoGeraete] WHERE [Filter] LIKE '%" + filterVariante + "%' ORDER BY " + selectOption);


            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDemoDevices", ex);

            }
            return DAOlGeraete;
        }

        /// <summary>
        /// Funtion um alle Demodaten eines Geräts zu bekommen
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        public List<DAODemoData> GetDemoData(int devices)
        {
            List<DAODemoData> DAOtlDemoData = null;

            try
            {

                object[] lArgs = new object[] { devices };
                // All demo data rows of one demo device in DemoDaten_ID order.
                DAOtlDemoData = database.Query<DAODemoData>("SELECT * FROM [DemoDaten]  WHERE DemoDaten.DemoGeraete_ID = ? ORDER BY [DemoDaten_ID]", lArgs);


            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDemoData", ex);

            }
            return DAOtlDemoData;
        }

        /// <summary>
        /// Funtion um die Demodaten eines Geräts zu einem Befehlscode zu bekommen
        /// </summary>
        /// <param name="devices"></param>
        /// <param name="befehlscode"></param>
        /// <returns></returns>
        public List<DAODemoData> GetExtendedDemoData(int devices, int befehlscode)
        {
            List<DAODemoData> DAOtlDemoData = null;

            try
            {

                object[] lArgs = new object[] { devices, befehlscode };
                // Narrows GetDemoData to one Befehlscode and keeps the DemoDaten_ID order.
                DAOtlDemoData = database.Query<DAODemoData>("SELECT * FROM [DemoDaten]  WHERE DemoDaten.DemoGeraete_ID = ? AND DemoDaten.Befehlscode = ? ORDER BY [DemoDaten_ID]", lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetExtendedDemoData", ex);

            }
            return DAOtlDemoData;
        }

        /// <summary>
        /// Funtion um alle Demoparameter eines Geräts zu bekommen
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        public List<DAODemoPara> GetDemoPara(int devices)
        {
            List<DAODemoPara> DAOtlDemoPara = null;

            try
            {
                object[] lArgs = new object[] { devices };
                // Demo parameters of one demo device in DemoPara_ID order.
                DAOtlDemoPara = database.Query<DAODemoPara>("SELECT * FROM [DemoPara]  WHERE DemoPara.DemoGeraete_ID = ? ORDER BY [DemoPara_ID]", lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetDemoPara", ex);

            }
            return DAOtlDemoPara;
        }

        /// <summary>
        /// Function to get a DeviceObj wia ArtikelNr for a Demo
        /// </summary>
        /// <param name="artikelNr"></param>
        /// <returns></returns>
        public DAODemoDeviceList SelectScannedDemoDevice(string artikelNr)
        {
            // Uses '=' rather than LIKE, so unlike GetDevice the article number must match
            // exactly, including case under SQLite's default comparison, and '%' or '_' are plain
            // characters.
            string query = "SELECT * FROM [DemoGeraete] WHERE ArtikelNr = ? ";
            object[] lArgs = new object[] { artikelNr };

            DAODemoDeviceList device = null;

            try
            {
                device = database.FindWithQuery<DAODemoDeviceList>(query, lArgs);
            }
            catch (Exception ex)
            {
                Misc.INTError.ErrEintrag(TAG + ".SelectScannedDemoDevice", ex);

            }

            return device;
        }

        ////<!---------------------------------- Datenbank Aufruf für Parameter sachen -------------------------------------------->

        public DAOPara GetPara(int id)
        {
            try
            {
                object[] lArgs = new object[] { id };
                // First ParaDaten row with this Parameter_ID, or null.
                return database.FindWithQuery<DAOPara>("SELECT * FROM [ParaDaten] WHERE Parameter_ID=?", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetPara", exe);
            }

            return null;
        }

        public DAOParaRule GetParaRegel(int id)
        {
            try
            {
                object[] lArgs = new object[] { id };

                // First ParaRegeln row with this Parameter_Regel_ID, or null.
                return database.FindWithQuery<DAOParaRule>("SELECT * FROM [ParaRegeln] WHERE Parameter_Regel_ID=?", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaRegel", exe);
            }

            return null;
        }

        public IEnumerable<DAOParaRule> GetAllParaRegeln()
        {
            try
            {
                // All rules sorted by id; null only when the query throws.
                return database.Query<DAOParaRule>("SELECT * FROM [ParaRegeln] ORDER BY [Parameter_Regel_ID]");

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllParaRegeln", exe);
            }

            return null;
        }

        public DAOParaGroup GetParaGroup(int dpID, int visuID, int groupID)
        {
            try
            {
                object[] lArgs = new object[] { dpID, visuID, groupID };
                // Looks up a group by DP_ID, Visu_ID and Gruppe_ID, bound in placeholder order.
                return database.FindWithQuery<DAOParaGroup>("SELECT * FROM [ParaGruppenInfo] WHERE DP_ID=? AND Visu_ID=? AND Gruppe_ID=? ", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaGroup", exe);
            }

            return null;
        }

        public IEnumerable<DAOParaGroup> GetAllParaGroups(int dpID, int visuID)
        {
            try
            {
                object[] lArgs = new object[] { dpID, visuID };
                // Groups of one device, ordered by the Sort column rather than by id.
                return database.Query<DAOParaGroup>("SELECT * FROM [ParaGruppenInfo] WHERE DP_ID=? AND Visu_ID=? ORDER BY [Sort]", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetAllParaGroups", exe);
            }

            return null;
        }

        public DAOParaFormat GetParaFormat(int dpID, int visuID, int ParaID)
        {
            try
            {
                object[] lArgs = new object[] { dpID, visuID, ParaID };
                // This table's columns are named VisuID and ParameterID, without the underscore
                // used elsewhere; the arguments bind in the order dpID, visuID, ParaID.
                return database.FindWithQuery<DAOParaFormat>("SELECT * FROM [ParaFormat] WHERE DP_ID=? AND VisuID=? AND ParameterID=?", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaFormat", exe);
            }

            return null;
        }

        public List<DAOParaDisable> GetParaDisable(int formatID)
        {
            try
            {
                object[] lArgs = new object[] { formatID };
                // All disable entries that reference one ParaFormat row through ID_ParaFormat;
                // with no ORDER BY, they come back in the order SQLite yields them.
                return database.Query<DAOParaDisable>("SELECT * FROM [ParaDisable] WHERE ID_ParaFormat=?", lArgs);

            }
            catch (Exception exe)
            {
                Misc.INTError.ErrEintrag(TAG + ".GetParaDisable", exe);
            }

            return null;
        }

        #region TempDAOObj

        /// <summary>
        /// Hilfsklasse zum Datenbankabfragen von "Para_GeräteVersion" 
        /// <br/>d.h. die zurückgegebenen buttons sind noch kein "enum"
        /// <br/>Versteckte klasse, da sie nur als Zwischenschritt dient.
        /// </summary>
        [TableAttribute("Para_GeraeteVersion")]
        public class DAOHelpParaDeviceVersion : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Row shape for Para_GeräteVersion queries: sqlite-net fills these properties by
            /// column name, and ConvertToParaDeviceVersion copies them into DAOParaDeviceVersion.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int ParaGeraeteVersion_ID { get; set; }
            public int Geraete_ID { get; set; }
            public int ConfigFile_PE { get; set; }
            public int FamVersion_ID { get; set; }
            public string Datenblatt { get; set; }
            public int Variante { get; set; }
            public int DP_ID { get; set; }
            public int VISU_ID { get; set; }

            /// <summary>
            /// The menu columns hold ';'-separated numeric button codes that ConvertToButtonList
            /// decodes; here they stay raw strings exactly as stored.
            /// </summary>
            public string DiagnoseMenu { get; set; }
            public string ParameterMenu { get; set; }
            public string INTstallerMenu { get; set; }
            public string DeviceMenu { get; set; }

            public string GerätedokuNoStandard { get; set; }
            public string LinksNoStandard { get; set; }
            public Boolean IsNoStandardlisten { get; set; }


        }


        /// <summary>
        /// Hilfsklasse zum Datenbankabfragen von "FamilieVersionen"
        /// <br/>d.h. die zurückgegebenen inhalte sind alle strings.
        /// </summary>
        [TableAttribute("FamilieVersionen")]
        class DAOHelpDeviceFamilyVersions
        {
            /// <summary>
            /// Row shape for family version queries. The query text chooses FamilieVersionen2 or
            /// FamilieVersionen, columns map by name onto these properties, and
            /// ConvertToFamilyVersion then converts them.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int FamVersion_ID { get; set; }
            public int Familie_ID { get; set; }
            /// <summary>
            /// Both extension columns are ';'-separated numeric codes, decoded into enum lists by
            /// ConvertToFamilyVersion.
            /// </summary>
            public string Protokollerweiterungen { get; set; }
            public string Funktionserweiterungen { get; set; }

            /// <summary>
            /// These and the following code columns are copied to the result unchanged as strings.
            /// </summary>
            public string Fc11 { get; set; }
            public string Fc12 { get; set; }
            public string Fc13 { get; set; }
            public string Fc14 { get; set; }
            public string Fc15 { get; set; }
            public string Fc16 { get; set; }

            public string Fc21 { get; set; }
            public string Fc22 { get; set; }
            public string Fc23 { get; set; }
            public string Fc24 { get; set; }
            public string Fc25 { get; set; }
            public string Fc26 { get; set; }

            public string Fc31 { get; set; }
            public string Fc32 { get; set; }
            public string Fc33 { get; set; }
            public string Fc34 { get; set; }
            public string Fc35 { get; set; }
            public string Fc36 { get; set; }

            public string Fc41 { get; set; }
            public string Fc42 { get; set; }
            public string Fc43 { get; set; }
            public string Fc44 { get; set; }
            public string Fc45 { get; set; }
            public string Fc46 { get; set; }

            public string Fc51 { get; set; }
            public string Fc52 { get; set; }
            public string Fc53 { get; set; }
            public string Fc54 { get; set; }
            public string Fc55 { get; set; }
            public string Fc56 { get; set; }

            public string Fc61 { get; set; }
            public string Fc62 { get; set; }
            public string Fc63 { get; set; }
            public string Fc64 { get; set; }
            public string Fc65 { get; set; }
            public string Fc66 { get; set; }

            public string Wc11 { get; set; }
            public string Wc12 { get; set; }
            public string Wc13 { get; set; }
            public string Wc14 { get; set; }
            public string Wc15 { get; set; }
            public string Wc16 { get; set; }

            public string Wc21 { get; set; }
            public string Wc22 { get; set; }
            public string Wc23 { get; set; }
            public string Wc24 { get; set; }
            public string Wc25 { get; set; }
            public string Wc26 { get; set; }


            public string Wc31 { get; set; }
            public string Wc32 { get; set; }
            public string Wc33 { get; set; }
            public string Wc34 { get; set; }
            public string Wc35 { get; set; }
            public string Wc36 { get; set; }


            public string Wc41 { get; set; }
            public string Wc42 { get; set; }
            public string Wc43 { get; set; }
            public string Wc44 { get; set; }
            public string Wc45 { get; set; }
            public string Wc46 { get; set; }

            public string Wc51 { get; set; }
            public string Wc52 { get; set; }
            public string Wc53 { get; set; }
            public string Wc54 { get; set; }
            public string Wc55 { get; set; }
            public string Wc56 { get; set; }

            public string Wc61 { get; set; }
            public string Wc62 { get; set; }
            public string Wc63 { get; set; }
            public string Wc64 { get; set; }
            public string Wc65 { get; set; }
            public string Wc66 { get; set; }

            /// <summary>
            /// Read as text and parsed with the invariant culture into doubles; bisVersion may hold
            /// "--&gt;" instead of a number.
            /// </summary>
            public string vonVersion { get; set; }
            public string bisVersion { get; set; }

            /// <summary>
            /// Dotted version strings turned into System.Version objects; they need two to four
            /// numeric parts, or the conversion stops with a logged exception.
            /// </summary>
            public string vonVersion5 { get; set; }
            public string bisVersion5 { get; set; }

        }
        #endregion
    }
}
