/*
 * Fills in the per-device records held by daoFactory by looking each device up in diagnosticDB
 * through four linked results: device family, device list entry, family version and parameter
 * device version. The three setup routines reach these results from different starting points: the
 * diagnostic registers of an unknown device, the Visu_ID of an old ES module, or an article number
 * already chosen. Each then marks the record as listed or not, makes index 0 active if no device
 * is active yet, fills the header and stored customer texts, and sets IsDataComplete. The
 * remaining members write user texts to the local database under the same key the header setup
 * reads, read raw register values, and fold a page's status telegrams into one traffic-light image
 * name. Each method catches and logs exceptions through INTError.ErrEintrag instead of throwing,
 * so callers see only a default result or a partly filled record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;
using System.IO.Compression;


namespace XamarinDatalayerPCL.Misc
{
    public partial class DataCentral
    {
        #region Setups

        //Problem: Wir wissen noch nichts von der angespeicherten Seriennummer, von irgendwelchen benutzerdefinierten Texten usw.
        //Wir wissen nur vom Artikel, der aktuellen Version (aus dem REF) bzw. dem Modul des unbekannten Geraetes.
        
        
        private void SetUpUnknownDevice(int DeviceIndex)
        {
            try
            {
                
                // Raw register data and the device record share the same index in daoFactory.
                // Register 1 supplies the serial number. Register 0 carries both the Visu_ID,
                // taken from the high byte of its first value, and the article main number, taken
                // from its second value.
                DAODeviceRawData ResultData = daoFactory.GetDAORohdatenAtIndex(DeviceIndex);
                DAODeviceSimpleNew DeviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                DeviceSimple.dAODevice.Seriennr = (int) ResultData.GetDiagnoseRegisterAtIndex(1).GetValue();
                DeviceSimple.Visu_ID = Helpers.GetHighByte(ResultData.GetDiagnoseRegisterAtIndex(0).GetValue1());
                DeviceSimple.dAODevice.DeviceTyp = EnumDeviceTyp.UndefinedDevice;
                int artHnr = Helpers.GetArtHNr(ResultData.GetDiagnoseRegisterAtIndex(0).GetValue2());
                INTError.LogEintragen("Byte fuer visuID + ArtikelNr: "+Helpers.Message2string(ResultData.GetDiagnoseRegisterAtIndex(0).GetLastMessage()));
                // Only an article main number from 0 to 999 is accepted. Outside that range the
                // article number, family article and PTC sensor types keep their previous values,
                // and the family lookup below works with whatever FamArtikel already held.
                if (artHnr >= 0 && artHnr <= 999)
                {
                    // Both setters take the last raw message of register 0 together with artHnr.
                    // They run before the lookups below, which read FamArtikel and ArticleNr from
                    // the record.
                    SetArticelNr(ResultData.GetDiagnoseRegisterAtIndex(0).GetLastMessage(), artHnr, DeviceIndex);
                    SetFamArtikel(ResultData.GetDiagnoseRegisterAtIndex(0).GetLastMessage(), artHnr, DeviceIndex);
                    // An unknown device with a valid article main number gets PTC for motor,
                    // hot-gas and oil type.
                    DeviceSimple.dAODevice.Motortyp = EnumMotorTyp.PTC;
                    DeviceSimple.dAODevice.HeissgasTyp = EnumEinzelTyp.PTC;
                   
                    DeviceSimple.dAODevice.OelTyp = EnumEinzelTyp.PTC;
                }
             
                
                // The lookup chain runs family, then device entry, then family version, then
                // parameter device version. Each step needs the IDs from the one before, so a null
                // at any stage leaves the later fields untouched.
                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily = diagnosticDB.GetDeviceFamilyViaFamArtikel(DeviceSimple.FamArtikel);
                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily != null)
                {
                   // First attempt: an exact match on article number within the family and the app
                   // variant.
                   daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList = diagnosticDB.GetDevice(DeviceSimple.ArticleNr, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID,appVariante);
                    if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList == null)
                    {
                        // Fallback: any device of the same family for this app variant. When this
                        // succeeds, the device is flagged as restricted, so the flag records that
                        // the fallback was used.
                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList = diagnosticDB.GetDeviceViaFamID(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID, appVariante);
                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList != null)
                        {
                            daoFactory.SetRestrictedDevice(DeviceIndex, true);
                        }
                    }
                    if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList != null)
                    {
                        // Exact family version for the device's own version.
                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = diagnosticDB.GetDeviceFamilyVersion(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).DeviceVersion);
                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions == null)
                        {
                            // Fallback over all versions of the family. A null result is treated
                            // as an empty list, so the loop and LastOrDefault simply yield
                            // nothing.
                            List<DAODeviceFamilyVersions> afgs = diagnosticDB.GetAllDeviceFamilyVersions(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID) ?? new List<DAODeviceFamilyVersions>();
                            // Ascending order by start version makes LastOrDefault the entry with
                            // the highest start version.
                            afgs = afgs.OrderBy(o => o.vonVersion5).ToList();
                            daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = afgs.LastOrDefault();
                            bool found = false;
                            foreach (DAODeviceFamilyVersions afg in afgs)
                            {
                                // Picks the first range that contains the device version,
                                // inclusive at both ends. Example: with ranges 1.0–1.9 and
                                // 2.0–2.9, device version 2.3 selects the second range, while 3.1
                                // matches none.
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).DeviceVersion >= afg.vonVersion5 && daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).DeviceVersion <= afg.bisVersion5)
                                {
                                    daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = afg;
                                    found = true;
                                    break;
                                }
                            }
                            // With no matching range, the entry with the highest start version is
                            // used and the device is flagged restricted, as with the device
                            // fallback. For 3.1 in the example above, that is the 2.0–2.9 entry.
                            if (!found)
                            {
                                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = afgs.LastOrDefault();
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions != null)
                                {
                                    daoFactory.SetRestrictedDevice(DeviceIndex, true);
                                }
                            }
                        }
                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions != null)
                        {
                            // The parameter device version is keyed by both the device ID and the
                            // family version ID, so it exists only for a combination present in
                            // the database.
                            daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = diagnosticDB.GetParaDeviceVersion(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList.Geraete_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions.FamVersion_ID);
                        }
                    }
                }
                // The device counts as listed only when all four lookups produced a result. A
                // partial result stays on the record but is marked unlisted, and setup still
                // continues.
                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion == null)
                {
                    daoFactory.SetDeviceListedInDatabase(DeviceIndex, false);
                }
                else
                {
                    daoFactory.SetDeviceListedInDatabase(DeviceIndex, true);
                    // When no device is active yet, index 0 is made active, even if DeviceIndex
                    // refers to another record.
                    if (daoFactory.GetAktivesDAOGeraetSimple() == null)
                    {
                        daoFactory.SetAktivesDAOGeraetSimple(0);
                    }
                }
                // Runs after the lookups because the header prefers the article name from the
                // device entry found above.
                SetUpHeaderAndCustomer(DeviceIndex);
                // IsDataComplete is set whether or not the device was found in the database. It is
                // skipped only when an exception jumps to the catch block.
                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).IsDataComplete = true;
            }
            catch(Exception ex)
            {
                // An exception anywhere above is logged, and the rest of the setup, including the
                // header and IsDataComplete, is skipped.
                INTError.ErrEintrag(TAG + ".SetUpUnknownDevice", ex);
            } 
        }

        //Problem: Wir wissen noch nichts von der angespeicherten Seriennummer, von irgendwelchen benutzerdefinierten Texten usw.
        //Wir wissen bisher nur, das es ein altes Ex-Modul ist.
        private void SetUpOldES(int DeviceIndex)
        {
            try
            {
                // Serial number and Visu_ID are read from registers 1 and 0, as for an unknown
                // device.
                DAODeviceRawData ResultData = daoFactory.GetDAORohdatenAtIndex(DeviceIndex);
                DAODeviceSimpleNew DeviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                DeviceSimple.dAODevice.Seriennr = (int) ResultData.GetDiagnoseRegisterAtIndex(1).GetValue();
                
                DeviceSimple.Visu_ID = Helpers.GetHighByte(ResultData.GetDiagnoseRegisterAtIndex(0).GetValue1());
                DeviceSimple.dAODevice.DeviceTyp = EnumDeviceTyp.oldES;
                int artHnr = Helpers.GetArtHNr(ResultData.GetDiagnoseRegisterAtIndex(0).GetValue2());
                INTError.LogEintragen("Byte fuer visuID + ArtikelNr: "+Helpers.Message2string(ResultData.GetDiagnoseRegisterAtIndex(0).GetLastMessage()));
                
                // Here the chain runs in the opposite direction. The parameter device version is
                // found from Visu_ID and DP_ID, then the device entry via its Geraete_ID, the
                // family via the entry's Fam_ID, and finally the family version for the family and
                // app variant. This path has no fallback and no restricted flag.
                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = diagnosticDB.GetParaDeviceVersionViaVisuID(DeviceSimple.Visu_ID, DeviceSimple.dAODevice.DP_ID);
                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion != null)
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList = diagnosticDB.GetDeviceViaDeviceID(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion.Geraete_ID);
                    if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList != null)
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily = diagnosticDB.GetDeviceFamilyViaGeraeteFamID(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList.Fam_ID);
                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily != null)
                        {
                            daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = diagnosticDB.GetDeviceFamilyVersionViaFamilyID(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID, appVariante);
                        }
                    }
                }
                // Same completeness rule as for unknown devices: all four results are needed for
                // the device to count as listed.
                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion == null)
                {
                    daoFactory.SetDeviceListedInDatabase(DeviceIndex, false);
                }
                else
                {
                    daoFactory.SetDeviceListedInDatabase(DeviceIndex, true);
                    if (daoFactory.GetAktivesDAOGeraetSimple() == null)
                    {
                        daoFactory.SetAktivesDAOGeraetSimple(0);
                    }
                }
                // As on the other paths, the header is built and the record is marked complete
                // even when the lookups failed.
                SetUpHeaderAndCustomer(DeviceIndex);
                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).IsDataComplete = true;
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetUpOldES", ex);
            } 
        }

        private void SetUpDeviceSelection(int DeviceIndex)
        {
            try
            {
                DAODeviceSimpleNew DeviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                // No register data is read here; the lookup starts from the ArticleNr already
                // stored on the record.
                DeviceSimple.dAODevice.DeviceTyp = EnumDeviceTyp.DeviceSelection;
                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList = diagnosticDB.GetDevice(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).ArticleNr,appVariante);
                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList != null)
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily = diagnosticDB.GetDeviceFamiliy(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList.Fam_ID);
                    if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily != null)
                    {
                        // No version match against the device is made on this path; the family
                        // version with the highest start version is taken. Example: start versions
                        // 1.0, 2.0 and 1.5 sort to 2.0, 1.5, 1.0, so 2.0 is used. An empty or null
                        // list leaves the family version unset.
                        List<DAODeviceFamilyVersions> afgs = diagnosticDB.GetAllDeviceFamilyVersions(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID);
                        if (afgs != null)
                        {
                            if (afgs.Count > 0)
                            {
                               
                                afgs = afgs.OrderByDescending(o => o.vonVersion5).ToList();
                                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = afgs[0];
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions != null)
                                {
                                    daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = diagnosticDB.GetParaDeviceVersion(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList.Geraete_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions.FamVersion_ID);
                                }
                            }
                        }
                    }
                }
                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions == null || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion == null)
                {
                    daoFactory.SetDeviceListedInDatabase(DeviceIndex, false);
                }
                else
                {
                    // For a complete match, DP_ID, Visu_ID and the PE file number are copied from
                    // the parameter device version onto the record. DP_ID must be set before
                    // SetUpHeaderAndCustomer, because it is part of the local database key.
                    DeviceSimple.dAODevice.DP_ID = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion.DP_ID;
                    DeviceSimple.Visu_ID = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion.VISU_ID;
                    DeviceSimple.dAODevice.PE_Filenummer = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion.ConfigFile_PE.ToString();
                    daoFactory.SetDeviceListedInDatabase(DeviceIndex, true);
                    if (daoFactory.GetAktivesDAOGeraetSimple() == null)
                    {
                        daoFactory.SetAktivesDAOGeraetSimple(0);
                    }
                }
                SetUpHeaderAndCustomer(DeviceIndex);
                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).IsDataComplete = true;
                
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetUpDeviceSelection", ex);
            } 
        }

        //Kopfzeile der Geraeteseiten mit dem Artikelnamen, dazu Kunde, Standort, Anlage und Bezeichnung, die der Benutzer
        //zu diesem Geraet (DP_ID, Artikelnummer, Seriennummer) in der lokalen Datenbank gespeichert hat.
        private void SetUpHeaderAndCustomer(int DeviceIndex)
        {
            try
            {
                DAODeviceSimpleNew DeviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                // Falls back to the article number when no device entry was found or the entry has
                // no article name.
                SetArticelNameHeader(DeviceSimple.dAODeviceList?.ArtikelName ?? DeviceSimple.ArticleNr, DeviceIndex);
                // Stored texts are keyed by DP_ID, article number and serial number, the same key
                // that SetCustomer, SetLocation, SetSystem and SetDescription write with. Without
                // a stored row, the record's own text fields stay as they are.
                DAODevice gespeichert = new LocalDatabase(intspectorImpl).getDevice(DeviceSimple.dAODevice.DP_ID, DeviceSimple.dAODevice.Artikelnr, DeviceSimple.dAODevice.Seriennr);
                if (gespeichert != null)
                {
                    DeviceSimple.dAODevice.kunde = gespeichert.kunde;
                    DeviceSimple.dAODevice.standort = gespeichert.standort;
                    DeviceSimple.dAODevice.anlage = gespeichert.anlage;
                    DeviceSimple.dAODevice.Bezeichnung = gespeichert.Bezeichnung;
                }
                // ohne Seriennummer (long.MaxValue, die Geräteauswahl) bleibt die Zeile leer
                long SerialNr = GetSerialNumber(DeviceIndex);
                SetSerialNumberHeader(SerialNr.ToString(), DeviceIndex, SerialNr != long.MaxValue ? EnumSerialNumber.Regular : EnumSerialNumber.NonVisible);
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetUpHeaderAndCustomer", ex);
            }
        }

        #endregion

        #region Set/Get-Funktionen

        /// <summary>
        /// Each of these four setters replaces one lookup result on the record at the given index.
        /// They do not touch the listed or restricted flags, so those can disagree with a result
        /// set here.
        /// </summary>
        public void SetDAODeviceList(DAODeviceList dAODeviceList, int GeräteIndex)
        {
            try
            {
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODeviceList = dAODeviceList;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDAODeviceList", ex);
            }
        }

        public void SetDAODeviceFamily(DAODeviceFamily dAODeviceFamily, int GeräteIndex)
        {
            try
            {
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODeviceFamily = dAODeviceFamily;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDAODeviceFamily", ex);
            }
        }

        public void SetDAOParaDeviceVersion(DAOParaDeviceVersion dAOParaDeviceVersion, int GeräteIndex)
        {
            try
            {
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAOParaDeviceVersion = dAOParaDeviceVersion;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDAOParaDeviceVersion", ex);
            }
        }

        public void SetDAODeviceFamilyVersions(DAODeviceFamilyVersions dAODeviceFamilyVersions, int GeräteIndex)
        {
            try
            {
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODeviceFamilyVersions = dAODeviceFamilyVersions;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDAODeviceFamilyVersions", ex);
            }
        }

        /// <summary>
        /// Reads the first value of a raw diagnostic register; Adresse is the register index within
        /// the device's raw data.
        /// </summary>
        public int GetIntValue1(int Adresse, int GeräteIndex)
        {
            int res = 0;
            try
            {
                long a = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(Adresse).GetValue1();
                // long.MaxValue marks a register without a value. That case and any error both
                // return 0, so a caller cannot tell them from a real 0.
                if (a!= long.MaxValue)
                {
                    res = (int) a;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetIntValue1", ex);
            }
            return res;
        }

        

        /// <summary>
        /// Writes the customer text only to the local database, under the same key that
        /// SetUpHeaderAndCustomer reads. The record's own kunde field is not changed here; it
        /// receives the text on the next header setup.
        /// </summary>
        public void SetCustomer(string text, int deviceIndex)
        {
            try
            {
                DAODeviceSimpleNew deviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex);
                long seriennr = deviceSimple.dAODevice.Seriennr;
                // long.MaxValue serves as the no-serial marker; without a serial number, nothing
                // is stored.
                if (seriennr != long.MaxValue)
                {
                    LocalDatabase a = new LocalDatabase(intspectorImpl);
                    a.setKunde(deviceSimple.dAODevice.DP_ID, deviceSimple.dAODevice.Artikelnr, (int)seriennr, text);
                    
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetCustomer", ex);
            }
        }

        /// <summary>
        /// Same pattern as SetCustomer, storing through setStandort.
        /// </summary>
        public void SetLocation(string text, int deviceIndex)
        {
            try
            {
                DAODeviceSimpleNew deviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex);
                long seriennr = deviceSimple.dAODevice.Seriennr;
                if (seriennr != long.MaxValue)
                {
                    LocalDatabase a = new LocalDatabase(intspectorImpl);
                    a.setStandort(deviceSimple.dAODevice.DP_ID, deviceSimple.dAODevice.Artikelnr, (int)seriennr, text);
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetLocation", ex);
            }
        }

        /// <summary>
        /// Same pattern as SetCustomer, storing through setAnlage.
        /// </summary>
        public void SetSystem(string text, int deviceIndex)
        {
            try
            {
                DAODeviceSimpleNew deviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex);
                long seriennr = deviceSimple.dAODevice.Seriennr;
                if (seriennr != long.MaxValue)
                {
                    LocalDatabase a = new LocalDatabase(intspectorImpl);
                    a.setAnlage(deviceSimple.dAODevice.DP_ID, deviceSimple.dAODevice.Artikelnr, (int)seriennr, text);
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetSystem", ex);
            }
        }

        /// <summary>
        /// Same pattern as SetCustomer, storing through setBezeichnung.
        /// </summary>
        public void SetDescription(string text, int deviceIndex)
        {
            try
            {
                DAODeviceSimpleNew deviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex);
                long seriennr = deviceSimple.dAODevice.Seriennr;
                if (seriennr != long.MaxValue)
                {
                    LocalDatabase a = new LocalDatabase(intspectorImpl);
                    a.setBezeichnung(deviceSimple.dAODevice.DP_ID, deviceSimple.dAODevice.Artikelnr, (int)seriennr, text);
                    // The serial-number header is redrawn in DeviceDescription mode after the text
                    // is stored.
                    SetSerialNumberHeader(GetSerialNumber(deviceIndex).ToString(), deviceIndex,EnumSerialNumber.DeviceDescription);
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDescription", ex);
            }
        }

        #endregion

        /// <summary>
        /// Linear search for the first record whose DP_ID equals kennung. Returns -1 when none
        /// matches or on error.
        /// </summary>
        public int GetDeviceIndexWithID(int kennung)
        {
            int ind = -1;
            try
            {
                int i = 0;
                foreach (DAODeviceSimpleNew item in daoFactory.GetAllDAOGeraete())
                {
                    if (item.dAODevice!= null)
                    {
                        if (item.dAODevice.DP_ID == kennung)
                        {
                            ind = i;
                            break;
                        }
                    }
                    // Records without a dAODevice are skipped but still counted, so the result
                    // stays a position in GetAllDAOGeraete.
                    i++;
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetDeviceIndexWithID", ex);
            }
            return ind;
        }

        public int AddNewDeviceSimpleWithID(int kennung)
        {
            int ind = -1;
            try
            {
                // The count taken before adding is returned as the new record's index. This
                // matches the record's position when AddDAOGeraetSimple appends to the same list.
                ind = daoFactory.GetAllDAOGeraete().Count;
                
                // Helpers.MAXZAEHLER marks address, variant and Visu_ID as not yet known.
                // IsDataComplete starts false and is set by one of the setup routines.
                DAODeviceSimpleNew dDs = new DAODeviceSimpleNew()
                {
                    Address = Helpers.MAXZAEHLER,
                    ArticleName = "",
                    ArticleNr = "",
                    IsDataComplete = false,
                    DeviceVersion = new Version(0, 0, 0),
                    LapCounter = 0,
                    dAOPages = null,
                    TimeStamp = DateTime.Now.Ticks,
                    VariantNr = Helpers.MAXZAEHLER,
                    Visu_ID = Helpers.MAXZAEHLER
                };
                

                // Each new record gets its own raw-data object.
                DAODeviceRawData dDR = new DAODeviceRawData();
                dDs.dAODeviceRawData = dDR;

                int artHnr = Helpers.GetArtHNr(dDR.GetDiagnoseRegisterAtIndex(0).GetValue2());
                
                // DP_ID is the only real identifier here. Article number, serial number and Id
                // carry the MAXZAEHLER marker, and the sensor types carry WertNichtGesetzt until
                // they are set elsewhere.
                DAODevice dD = new DAODevice()
                {
                    Artikelnr = Helpers.MAXZAEHLER,
                    Bezeichnung = "",
                    DP_ID = kennung,
                    Seriennr = Helpers.MAXZAEHLER,
                    Id = Helpers.MAXZAEHLER,
                    Motortyp = EnumMotorTyp.WertNichtGesetzt,
                    OelTyp = EnumEinzelTyp.WertNichtGesetzt,
                    HeissgasTyp = EnumEinzelTyp.WertNichtGesetzt
                };
                
                // The lookup runs with the empty article number. Only if it yields a device entry
                // are family, parameter device version and family version loaded, here by device
                // ID alone rather than through the version matching of the setup routines.
                dDs.dAODeviceList = diagnosticDB.GetDevice(dDs.ArticleNr, appVariante);
                if (dDs.dAODeviceList != null)
                {
                    dDs.dAODeviceFamily = diagnosticDB.GetDeviceFamiliy(dDs.dAODeviceList.Fam_ID);
                    dDs.dAOParaDeviceVersion = diagnosticDB.GetParaDeviceVersion(dDs.dAODeviceList.Geraete_ID);
                    dDs.dAODeviceFamilyVersions = diagnosticDB.GetDeviceFamilyVersion(dDs.dAOParaDeviceVersion.FamVersion_ID);
                }
                // The device part is attached before the record is added, so GetDeviceIndexWithID
                // can find the new record by its DP_ID.
                dDs.dAODevice = dD;
                daoFactory.AddDAOGeraetSimple(dDs);
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AddNewDeviceSimpleWithID", ex);
            }

            return ind;
        }

        public bool GetIsParameterisable(int GeräteIndex)
        {
            bool res = false;
            try
            {
                long f = daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetValue1();
                // A first value of register 9 above 9999 makes the device parameterisable, except
                // for the long.MaxValue no-value marker. Example: 12345 gives true; 9999 or an
                // unset register gives false.
                if ((f > 9999) && (f != long.MaxValue))
                {
                    res = true;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetIsParameterisable", ex);
            }
            return res;
        }

        /// <summary>
        /// The check runs on the active device from daoFactory. It overwrites that record's
        /// parameter device version and family version with lookups by device ID alone.
        /// </summary>
        public bool HasFlashcode(int Geraeteindex)
        {
            bool erg = false;
            try
            {
                if (diagnosticDB != null)
                {
                    DAODeviceSimpleNew DeviceSimple = daoFactory.GetAktivesDAOGeraetSimple();
                    DeviceSimple.dAOParaDeviceVersion = diagnosticDB.GetParaDeviceVersion(DeviceSimple.dAODeviceList.Geraete_ID);
                    DeviceSimple.dAODeviceFamilyVersions = diagnosticDB.GetDeviceFamilyVersion(DeviceSimple.dAOParaDeviceVersion.FamVersion_ID);
                    // Any missing lookup result throws inside the try block; the exception is
                    // logged and the method reports false.
                    if (DeviceSimple.dAODeviceFamilyVersions.Funktionserweiterungen.Contains(EnumFunctionalExtensions.Flashcode))
                    {
                        erg = true;
                    }
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".HasFlashcode", ex);
            }
            return erg;
        }

        public bool GetIsDeviceListItem(int GeräteIndex, EnumConnectTyp typ)
        {
            bool isDeviceListItem = false;
            try
            {
                // Only the NoCrypt connection type counts as a device list item.
                if (typ == EnumConnectTyp.NoCrypt)
                {
                    isDeviceListItem = true;
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetIsDeviceListItem", ex);
            }
            return isDeviceListItem;
        }


        #region Berechnungen

        /// <summary>
        /// Berechnen des Wertes einer Logzeile
        /// </summary>
        public int GetIDTelegrammPart(int GeräteIndex, int Tel_ID, int Tel_Val)
        {
            // int.MaxValue remains the result when reading the telegram value throws.
            int val = int.MaxValue;
            try
            {
                val = GetTel_Val(GeräteIndex, Tel_ID, Tel_Val);

            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetIDTelegrammPart", ex);
            }
            return val;
        }

        /// <summary>
        /// Same read as the int overload, but the raw value is converted for the log line by
        /// CalculateValueForLog using the LogInfo. double.MaxValue is returned on failure.
        /// </summary>
        public double GetIDTelegrammPart(int GeräteIndex, LogInfo info)
        {
            double val = double.MaxValue;
            try
            {
                val = CalculateValueForLog(GetTel_Val(GeräteIndex, info.Tel_ID, info.Tel_Val), info);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetIDTelegrammPart", ex);
            }
            return val;
        }

        /// <summary>
        /// Die Farbe des Ampelsymbole
        /// </summary>
        public string GetCollectModulState(int GeräteIndex, TelegrammInfo info)
        {
            string res = null;
            try
            {
                // Each telegram entry of the page given by info.Tel_ID is turned into an image
                // name (tmpres) and merged into res by severity. The result is null when the page
                // has no entries or none of them produces an image, and a null list ends in the
                // logged exception with null returned.
                List<TelegrammInfo> inflist = diagnosticDB.GetTelegrammInfoZuSeite(info.Tel_ID);

                foreach (TelegrammInfo inf in inflist)
                {
                    string tmpres = null;

                    // Module status is a bit field. With bit 0 clear or a negative value, the
                    // light is grey. Otherwise bit 3 wins over bit 4, bit 4 over bit 2, and bit 2
                    // over bit 1; with none of these set, the light is green. Example: 21 (binary
                    // 10101) has bits 0, 2 and 4 set and gives dunkelrot. The int.MaxValue from a
                    // failed read has bits 0 to 4 set and gives rot_blinkend.
                    if (inf.Anzeigetyp_ID == (int)EnumDisplayTyp.Modulstatus)//Ampel
                    {
                        int val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                        if (Helpers.GetBitStatus(val, 0) && val >= 0)
                        {
                            tmpres = "gruen.png";
                            //Motortemperatur
                            if (Helpers.GetBitStatus(val, 3))
                            {
                                tmpres = "rot_blinkend.png";
                            }
                            else
                            {
                                if (Helpers.GetBitStatus(val, 4))//Bit = 1 dunkelrot
                                {
                                    tmpres = "dunkelrot.png";
                                }
                                else
                                {
                                    if (Helpers.GetBitStatus(val, 2))//Bit = 1 rot
                                    {
                                        tmpres = "rot.png";
                                    }
                                    else
                                    {
                                        if (Helpers.GetBitStatus(val, 1))//Bit = 1 gelb
                                        {
                                            tmpres = "gelb.png";
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            tmpres = "grau.png";
                        }
                    }
                    // 0 is green; 1, 4 and 7 are yellow. Every other value, including negatives
                    // and the int.MaxValue from a failed read, is red.
                    if (inf.Anzeigetyp_ID == (int)EnumDisplayTyp.StatusNetzüberwachung)//_Fehlerbitauswertung gruen, gelb, rot
                    {
                        int val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                        if (val == 0)//gruen
                        {
                            tmpres = "gruen.png";
                        }
                        else if (val == 1 || val == 4 || val == 7)//gelb
                        {
                            tmpres = "gelb.png";
                        }
                        else//rot
                        {
                            tmpres = "rot.png";
                        }
                    }
                    // In the code, 0 shows red and any other value shows green.
                    if (inf.Anzeigetyp_ID == (int)EnumDisplayTyp.StatusOelniveau)//__Fehler rot, nix gruen
                    {
                        int val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                        if (val == 0)//nix
                        {
                            tmpres = "rot.png";
                        }
                        else//gruen
                        {
                            tmpres = "gruen.png";
                        }
                    }
                    // Same mapping as the oil level status: 0 is red, anything else green.
                    if (inf.Anzeigetyp_ID == (int)EnumDisplayTyp.StatusNetz)//_Fehler rot, nix gruen
                    {
                        int val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                        if (val == 0)//nix
                        {
                            tmpres = "rot.png";
                        }
                        else//gruen
                        {
                            tmpres = "gruen.png";
                        }
                    }
                    // 0 shows grey and any other value green; there is no red state for this type.
                    if (inf.Anzeigetyp_ID == (int)EnumDisplayTyp.StatusRUN)//0=ok, 2=STB4
                    {
                        int val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                        if (val == 0)//nix
                        {
                            tmpres = "grau.png";
                        }
                        else
                        {
                            tmpres = "gruen.png";
                        }
                    }
                    // The image depends on Auswahlliste_ID. List 11 gives grey or green, list 12
                    // uses the same 0, 1/4/7, other mapping as network monitoring, and lists 13
                    // and 14 give red for 0. Any other list, like any unhandled display type,
                    // leaves tmpres null, and a null entry never changes res.
                    if (inf.Anzeigetyp_ID == (int)EnumDisplayTyp.StatusUniversell)//____Rot, Gruen, kein Bild fuer bei ganz bestimmte Auswahlliste
                    {
                        int val = 0;
                        switch (inf.Auswahlliste_ID)
                        {
                            case 11://Netzfrequenz
                                val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                                if (val == 0)// ok
                                {
                                    tmpres = "grau.png";
                                }
                                else//gruen
                                {
                                    tmpres = "gruen.png";
                                }
                                break;
                            case 12://Thermistor
                                val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                                if (val == 0)// ok
                                {
                                    tmpres = "gruen.png";
                                }
                                else
                                    if (val == 1 || val == 4 || val == 7)//gelb
                                {
                                    tmpres = "gelb.png";
                                }
                                else//rot
                                {
                                    tmpres = "rot.png";
                                }
                                break;
                            case 13://_Jahresdrehzahlsensor
                                val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                                if (val == 0)// ok
                                {
                                    tmpres = "rot.png";
                                }
                                else//gruen
                                {
                                    tmpres = "gruen.png";
                                }
                                break;
                            case 14:
                                val = GetIDTelegrammPart(GeräteIndex, inf.Tel_ID, inf.Tel_Val);
                                if (val == 0)// ok
                                {
                                    tmpres = "rot.png";
                                }
                                else//gruen
                                {
                                    tmpres = "gruen.png";
                                }
                                break;
                        }
                    }
                    // The first entry sets res directly, even to null. While res is null, each
                    // following entry replaces it the same way.
                    if (res == null)//1. Durchlauf
                    {
                        res = tmpres;
                        continue;
                    }
                    // Grey is the lowest state and gives way to any other image.
                    if ((res == "grau.png") && (tmpres != "grau.png"))
                    {
                        if (tmpres != null)
                        {
                            res = tmpres;
                        }
                        continue;
                    }
                    // From here the ranking is gruen < gelb < rot < rot_blinkend < dunkelrot, and
                    // res is replaced only by a more severe image. Example: entries giving gelb,
                    // grau and rot end as rot, because grau cannot replace gelb.
                    if (res == "gruen.png")
                    {
                        if ((tmpres == "dunkelrot.png") || (tmpres == "rot.png") || (tmpres == "rot_blinkend.png") || (tmpres == "gelb.png"))
                        {
                            res = tmpres;
                            continue;
                        }
                    }
                    if (res == "gelb.png")
                    {
                        if ((tmpres == "dunkelrot.png") || (tmpres == "rot.png") || (tmpres == "rot_blinkend.png"))
                        {
                            res = tmpres;
                            continue;
                        }
                    }
                    if (res == "rot.png")
                    {
                        if ((tmpres == "dunkelrot.png") || (tmpres == "rot_blinkend.png"))
                        {
                            res = tmpres;
                            continue;
                        }
                    }
                    if ((res == "rot_blinkend.png") && ((tmpres == "dunkelrot.png")))
                    {
                        res = tmpres;
                        continue;
                    }
                }
            }
            catch(Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetCollectModulState", ex);
            }
            return res;
        }
        #endregion
    }
}
