/*
 * Adds device setup, localization and diagram parsing to the partial DataCentral class, working on
 * the shared per-device objects held by daoFactory and on the diagnosticDB and local databases.
 * Raw diagnosis telegrams are classified in SetDAODeviceSimpleTelegrams or SetDAODeviceSimpleDemo
 * and handed to SetUpKnownDevice, SetUpUnknownDevice or SetUpOldES. SetUpKnownDevice resolves
 * family, device, family version and parameter version from the database and finally sets
 * IsDataComplete, which GetDataComplete reports. For live data, InitLiveData prepares empty series
 * per device, the stream setters park a MemoryStream in a field, and ReadLiveData parses
 * semicolon-separated text into DiagrammData. Each public method wraps its body in a try/catch
 * that logs through INTError.ErrEintrag with TAG plus a method name.
 */
using System;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;
using System.IO;
using System.Linq;
using System.Timers;
using System.Collections.Generic;
using Timer = System.Timers.Timer;

namespace XamarinDatalayerPCL
{
    namespace Misc
    {
        public partial class DataCentral
        {
            /// <summary>
            /// Gets the type of sensor.
            /// </summary>
            /// <returns>The sensor type.</returns>
            /// <param name="Sensor">Sensor type.</param>
            public int GetSensorTyp(int Sensor, int GeräteIndex) {
                // Stays 0 when the serial number is unavailable, when Sensor is not 1, 2 or 3, or
                // when a lookup throws.
                Int32 Sensortyp = 0;
                try
                {
                    // Call the GetSerialNumber()! to prevent serial number == long.MaxVal
                    long SerialNr = this.GetSerialNumber(GeräteIndex);
                    // A new LocalDatabase is built on every call from the shared intspectorImpl;
                    // nothing here keeps it after the method returns.
                    LocalDatabase localDatabase = new LocalDatabase(intspectorImpl);
                    // long.MaxValue is the value GetSerialNumber yields when no serial is
                    // available, so no lookup is made and 0 is returned.
                    if (SerialNr != long.MaxValue)
                    {
                        //Winkelsensor
                        if (Sensor == 2) {
                            // The motor type is looked up by the device's DP_ID, article number
                            // and serial number, with the long serial narrowed to int for the
                            // query.
                            Sensortyp = localDatabase.getMotorTyp(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID, daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr, (int)SerialNr);
                            // The looked-up value is also written back to the device as an enum,
                            // so later readers of Motortyp see it without calling this method
                            // again.
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Motortyp = (EnumMotorTyp)Sensortyp;
                        }
                        //Heißgastemperatursensor
                        else if (Sensor == 1) {
                            Sensortyp = localDatabase.getHeissgasTyp(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID, daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr, (int)SerialNr);
                            // Same pattern as the motor case: the lookup result is cast to
                            // EnumEinzelTyp and stored on the device object.
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.HeissgasTyp = (EnumEinzelTyp)Sensortyp;

                        }
                        //Öltemperatursensor
                        else if (Sensor == 3)
                        {
                            Sensortyp = localDatabase.getOelTyp(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID, daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr, (int)SerialNr);
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.OelTyp = (EnumEinzelTyp)Sensortyp;

                        }
                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetSensorTyp", ex);
                }
                // Returns the raw int from the database, the same number that was just stored on
                // the device as an enum.
                return Sensortyp;
            }

            public void SetDeviceID(int GeräteID, int GeräteIndex)
            {
                try
                {
                    // Only the upper bound and -1 are checked here; an index equal to or above the
                    // device count is silently ignored.
                    if ((GeräteIndex < daoFactory.GetDAOGeraeteAnzahl() )&& (GeräteIndex != -1))
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).Device_ID = GeräteID;

                    }
                    
                }catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetDeviceID",ex);
                }
            }

            public void SetAktuellesGeraet(int aktuellesGeraet)
            {
                try
                {
                    // The field is set before the factory call, so if the factory throws,
                    // AktuellesGeraet already holds the new index while the factory's active
                    // device is unchanged.
                    AktuellesGeraet = aktuellesGeraet;
                    daoFactory.SetAktivesDAOGeraetSimple(aktuellesGeraet);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetAktuellesGeraet", ex);
                }
            }

            /// <summary>
            /// Gets the localized string form the local database.
            /// </summary>
            /// <returns>The localized string.</returns>
            /// <param name="key">Key form Localized Text.</param>
            public string GetLocalizedString(string key)
            {
                try
                {
                    // A null key skips the lookup and falls through to return null.
                    if( key != null)
                    {
                        // The stored text marks line breaks with "||" and tabs with ">>"; for
                        // example "A||B>>C" becomes "A", a newline, "B", a tab and "C".
                        return this.diagnosticDB.GetLocalizedStringDictionary(key).Replace("||", System.Environment.NewLine).Replace(">>", "\t");
                    }
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetLocalizedString", ex);
                }
                // Reached on a null key or when the lookup throws; returning the key lets callers
                // still show something readable.
                return key;
            }

            /// <summary>
            ///Gets the language code.
            /// </summary>
            /// <returns>The language code.</returns>
            /// <param name="Language">Language.</param>
            public string GetLanguageCode(string Language)
            {
                string Lang_ID = null;
                try
                {
                    // The non-short-circuit | evaluates both sides, so Substring runs even for
                    // "default"; a null or one-character Language makes Substring throw, which is
                    // logged and leaves Lang_ID null.
                    if (Language == "default" | Language.Substring(0, 2) == "en")
                    {
                        // Only the first two characters are compared, so "en-US" and "en" both map
                        // to "10".
                        Lang_ID = "10";
                    }
                    else if (Language.Substring(0, 2) == "de")
                    {
                        Lang_ID = "00";
                    }
                    else if (Language.Substring(0, 2) == "es")
                    {
                        Lang_ID = "40";
                    }
                    else if (Language.Substring(0, 2) == "fr")
                    {
                        Lang_ID = "20";
                    }
                    else if (Language.Substring(0, 2) == "it")
                    {
                        Lang_ID = "70";
                    }
                    else if (Language.Substring(0, 2) == "ko")
                    {
                        Lang_ID = "99";
                    }
                    else if (Language.Substring(0, 2) == "pt")
                    {
                            Lang_ID = "80";
                    }
                    else if (Language.Substring(0, 2) == "ru")
                    {
                        Lang_ID = "60";
                    }
                    else if (Language.Substring(0, 2) == "tr")
                    {
                        Lang_ID = "50";
                    }
                    else if (Language.Substring(0, 2) == "zh")
                    {
                        Lang_ID = "30";
                    }
                    else if (Language.Substring(0, 2) == "cs")
                    {
                        // "cs" and any unlisted two-letter prefix get the same code as English.
                        Lang_ID = "10";
                    }
                    else
                    {
                        Lang_ID = "10";
                    }
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetLanguageCode", ex);
                }
                // Null only when the comparisons threw; every other path assigns one of the listed
                // codes.
                return Lang_ID;
            }

            /// <summary>
            /// Gets the active DAO device simple.
            /// </summary>
            /// <returns>The active DAO device simple.</returns>
            public DAODeviceSimpleNew GetActiveDAODeviceSimple()
            {
                DAODeviceSimpleNew Device = null;
                try
                {
                    // Null is returned both when the factory has no active device and when this
                    // call throws.
                    Device = this.daoFactory.GetAktivesDAOGeraetSimple();
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetActiveDAODeviceSimple", ex);
                }
                return Device;
            }

            /// <summary>
            /// Gets the number of connected devices.
            /// </summary>
            /// <returns>The number devices.</returns>
            public int GetNumberDevices()
            {
                int Devicenumber = 0;
                try
                {
                    // Counts every entry in GetAllDAOGeraete, whether or not its setup has
                    // completed; 0 on failure.
                    Devicenumber = daoFactory.GetAllDAOGeraete().Count;
                    
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetNumberDevices", ex);
                }

                return Devicenumber;
            }

            public bool GetDataComplete(int GeräteIndex)
            {
                bool Complete = false;
                try
                {
                    // IsDataComplete is set true at the end of SetUpKnownDevice, so this reports
                    // whether that setup has run to its end for the index.
                    if (daoFactory.GetDAOGeraet(GeräteIndex) != null)
                    {
                        Complete = daoFactory.GetDAOGeraet(GeräteIndex).IsDataComplete;
                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG +".GetDataComplete", ex);
                }
                return Complete;
            }

            public DiagrammData GetIMDiagrammData(string dateiInhalt, out bool correct)
            {
                // correct starts true and is cleared by malformed rows or by any exception,
                // letting the caller tell a full parse from a partial one.
                DiagrammData diagrammData = new DiagrammData();
                correct = true;
                try
                {
                    // Rows are split on "\r\n" only, so text with bare "\n" line ends arrives as a
                    // single header row.
                    string[] Zeilen = dateiInhalt.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    int SpaltenAnzahl = 0;
                    if (Zeilen.Length > 0)
                    {
                        // The header's first field labels the x values; every later field names
                        // one series. Empty fields are dropped, so a trailing ';' adds no column.
                        string[] erste_Zeile = Zeilen[0].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        // Example: header time;"A [DI]";"B [V]" gives SpaltenAnzahl 2, legends A
                        // [DI] and B [V], and units 23 and 0.
                        SpaltenAnzahl = erste_Zeile.Length - 1;
                        List<string> legendenText = new List<string>();
                        List<int> einheiten = new List<int>();
                        for (int i = 1; i < erste_Zeile.Length; i++)
                        {
                            legendenText.Add(erste_Zeile[i].Replace("\"", ""));
                            // With no '[' IndexOf returns -1, so the test below compares the
                            // field's first two characters with "DI".
                            int Index = erste_Zeile[i].IndexOf('[');
                            // Guards Substring: at least two characters must follow the '['
                            // position, otherwise the unit is 0.
                            if (erste_Zeile[i].Length > (Index + 2))
                            {
                                if (erste_Zeile[i].Substring(Index + 1, 2) == "DI")
                                {
                                    einheiten.Add(23);
                                }
                                else
                                {
                                    einheiten.Add(0);
                                }
                            }
                            else
                            {
                                einheiten.Add(0);
                            }
                        }
                        diagrammData.legendenText = legendenText.ToArray();
                        diagrammData.Einheit_ID = einheiten.ToArray();
                    }
                    // One empty collection per header series; data rows are distributed into these
                    // by column position.
                    List<ObservableCollectionUpdate<DiagrammValues>> listWerte = new List<ObservableCollectionUpdate<DiagrammValues>>{ };
                    for (int i = 0; i < (SpaltenAnzahl); i++)
                    {
                        listWerte.Add(new ObservableCollectionUpdate<DiagrammValues>());
                    }
                    for (int i = 1; i < Zeilen.Length; i++)
                    {
                        // Rows without ';' hold no values; they are ignored if at most two
                        // characters long, which covers empty and stray trailing lines.
                        if (Zeilen[i].Contains(";"))
                        {
                            // Each data row's first cell becomes the x label as a string; the
                            // others are parsed as doubles with the current culture.
                            string[] Spalten = Zeilen[i].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                            for (int j = 1; j < Spalten.Length; j++)
                            {
                                // Value column j goes to series j-1; for row 0.5;1;2 series 0 gets
                                // (0.5, 1) and series 1 gets (0.5, 2). A row with more values than
                                // the header throws here and is reported via correct = false.
                                listWerte.ElementAt(j-1).Add(new DiagrammValues(Spalten[0], Double.Parse(Spalten[j])));
                            }
                        }
                        else if(Zeilen[i].Length >2)
                        {
                            // A longer row without any separator is counted as malformed but
                            // parsing continues with the remaining rows.
                            correct = false;
                        }
                    }
                    diagrammData.xAchseText = GetLocalizedString("fra_we_Sekunde");
                    diagrammData.yAchseText = "";
                    // Set only after all rows parsed; if anything above throws, werte stays unset
                    // in the returned object.
                    diagrammData.werte = listWerte.ToArray();
                }
                catch (Exception ex)
                {
                    correct = false;
                    // The partially filled DiagrammData is still returned below, so callers must
                    // check correct.
                    INTError.ErrEintrag(this.TAG + ".getIMDiagrammData", ex);
                }
                return diagrammData;
            }
            #region Live Data
            /// <summary>
            /// Inits the live data settings.
            /// </summary>
            public void InitLiveData(int GeräteIndex)
            {
                try
                {
                    // Clears the shared infos field before the device's series are rebuilt.
                    infos = null;
                    // The log definitions are chosen by the device's DP_ID together with its
                    // Visu_ID, both set during device setup.
                    List<LogInfo> logInfos = this.diagnosticDB.GetLogInfoObjects(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID, daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).Visu_ID);
                    // A fresh DiagrammData replaces any previous live data for this device,
                    // dropping earlier series and values.
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData = new DiagrammData();
                    List<string> legendenText = new List<string>();
                    List<int> einheiten = new List<int>();
                    List<string> Params = new List<string>();
                    List<ObservableCollectionUpdate<DiagrammValues>> listWerte = new List<ObservableCollectionUpdate<DiagrammValues>> { };
                    foreach (LogInfo info in logInfos)
                    {
                        // Only entries with a list position below 20 become series; the rest are
                        // skipped entirely.
                        if (info.PositionInListe < 20)
                        {
                            // Legend, series, parameter id and unit are appended together, so the
                            // four arrays stay index-aligned: entry k of each describes the same
                            // logged parameter.
                            legendenText.Add(this.GetLocalizedString(info.Uebersetzungs_ID));
                            listWerte.Add(new ObservableCollectionUpdate<DiagrammValues>());
                            Params.Add(info.Parameter_ID);
                            if (info.Einheit_ID == (int)EnumUnit.Digital)
                            {
                                einheiten.Add((int)EnumUnit.Digital);
                            }
                            else
                            {
                                einheiten.Add(info.Einheit_ID);
                            }
                        }
                       
                    }
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.legendenText = legendenText.ToArray();
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.werte = listWerte.ToArray();
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.Einheit_ID = einheiten.ToArray();
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.Parameter_ID = Params.ToArray();
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.xAchseText = "";
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.yAchseText = "";
                    // Marks this DiagrammData as a live-data diagram; the file parsers leave
                    // diagrammTyp at its default.
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).liveData.diagrammTyp = 1;
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".InitLiveData", ex);
                }
            }

            /// <summary>
            /// Sets the live data stream for following diagram read
            /// </summary>
            public void SetLiveDataStream(System.IO.MemoryStream ms)
            {
                try
                {
                    // Only the reference is kept; the stream stays owned by the caller and is
                    // neither copied nor rewound.
                    LiveDataStream = ms;
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetLiveDataStream", ex);
                }
            }

            public System.IO.MemoryStream GetLiveDataStream()
            {
                try
                {
                    return LiveDataStream;
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetLiveDataStream", ex);
                }
                return null ;
            }

            public void ClearLiveDataStream()
            {
                try
                {
                    // Drops the reference without disposing the stream.
                    LiveDataStream =null;
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".ClearLiveDataStream", ex);
                }
            }

            /// <summary>
            /// Reads the live data from the stream
            /// </summary>
            /// <returns>The live data with diagramm information.</returns>
            /// <param name="stream">Memory stream data from transmitted INTespection data</param>
            public DiagrammData ReadLiveData(System.IO.MemoryStream stream)
            {
                try
                {
                    // Reading starts at the stream's current position, so a stream left at its end
                    // yields empty text. A null stream makes the reader constructor throw, handled
                    // by the outer catch that returns null.
                    var personReader = new System.IO.StreamReader(stream);
                    string dateiInhalt = personReader.ReadToEnd();
                    DiagrammData diagrammData = new DiagrammData();
                    try
                    {
                        // Unlike GetIMDiagrammData, rows are split on the platform's newline, and
                        // empty fields are kept so column positions stay fixed.
                        string[] Zeilen = dateiInhalt.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                        int SpaltenAnzahl = 0;
                        if (Zeilen.Length > 0)
                        {
                            // With empty entries kept, a header ending in ';' yields a final empty
                            // field: "t;A;B;" gives four fields and SpaltenAnzahl 3.
                            string[] erste_Zeile = Zeilen[0].Split(new string[] { ";" }, StringSplitOptions.None);
                            SpaltenAnzahl = erste_Zeile.Length - 1;
                            List<string> legendenText = new List<string>();
                            List<int> einheiten = new List<int>();
                            // The loop stops before the last field, so in the "t;A;B;" example
                            // only A and B become legends.
                            for (int i = 1; i < SpaltenAnzahl; i++)
                            {
                                legendenText.Add(erste_Zeile[i].Replace("\"", ""));
                                int Index = erste_Zeile[i].IndexOf('[');
                                // Units are added only when the test passes; there is no else
                                // branch here.
                                if (erste_Zeile[i].Length > (Index + 2))
                                {
                                    if (erste_Zeile[i].Substring(Index + 1, 2) == "DI")
                                    {
                                        einheiten.Add(23);
                                    }
                                    else
                                    {
                                        einheiten.Add(0);
                                    }
                                }
                            }
                            diagrammData.legendenText = legendenText.ToArray();
                            diagrammData.Einheit_ID = einheiten.ToArray();
                        }
                        List<ObservableCollectionUpdate<DiagrammValues>> listWerte = new List<ObservableCollectionUpdate<DiagrammValues>> { };
                        // Creates SpaltenAnzahl-1 series, two for the "t;A;B;" example, matching
                        // the legends read above.
                        for (int i = 0; i < (SpaltenAnzahl -1); i++)
                        {
                            listWerte.Add(new ObservableCollectionUpdate<DiagrammValues>());
                        }
                        for (int i = 1; i < Zeilen.Length; i++)
                        {
                            // Only fully empty rows are skipped; any other row must contain at
                            // least SpaltenAnzahl fields or indexing throws.
                            if (Zeilen[i].Length > 0)
                            {
                                string[] Spalten = Zeilen[i].Split(new string[] { ";" }, StringSplitOptions.None);
                                // Reads value columns 1 to SpaltenAnzahl-1 into series 0 to
                                // SpaltenAnzahl-2, ignoring the trailing field.
                                for (int j = 1; j < SpaltenAnzahl; j++)
                                {
                                    listWerte.ElementAt(j - 1).Add(new DiagrammValues(Spalten[0], Double.Parse(Spalten[j])));
                                }
                            }
                        }
                        diagrammData.xAchseText = this.GetLocalizedString("Zeit");
                        diagrammData.yAchseText = "";
                        diagrammData.werte = listWerte.ToArray();
                    }
                    catch(Exception ex)
                    {
                        INTError.ErrEintrag(this.TAG + ".readLiveData", ex);
                    }
                    // After an inner parse error the partly filled diagram is still returned; null
                    // comes only from the outer catch.
                    return diagrammData;

                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".readLiveData", ex);
                }


                return null;
            }
            #endregion
            public void SetINTspectionMemoryStream(MemoryStream ms)
            {
                try
                {
                    // Same holder pattern as the live data stream: the reference is kept until
                    // ClearINTspectionMemoryStream sets it to null.
                    INTspectionMemoryStream = ms;
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetLiveDataStream", ex);
                }
            }

            public MemoryStream GetINTspectionMemoryStream()
            {
                try
                {
                    return INTspectionMemoryStream;
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".GetLiveDataStream", ex);
                }
                return null;
            }

            public void ClearINTspectionMemoryStream()
            {
                try
                {
                    INTspectionMemoryStream = null;
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".ClearLiveDataStream", ex);
                }
            }
            /// <summary>
            /// Sets the DAO device simple telegrams.
            /// </summary>

            public async void SetDAODeviceSimpleTelegrams(int DeviceIndex)
            {
                try
                {
                    // Only USB and BLE connections are handled; demo and device selection use
                    // their own methods below.
                    if (ConnectTyp == EnumConnectTyp.ConnectUSB || ConnectTyp == EnumConnectTyp.ConnectBLE)
                    {

                        DAODeviceRawData daODeviceRawData = this.daoFactory.GetDAORohdatenAtIndex(DeviceIndex);
                        // Diagnose registers 0, 1, 7 and 9 all holding values classifies the
                        // device as known; with 9 missing but 0, 1 and 7 present, register 0's
                        // second value decides between unknown device and old ES.
                        if (daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetIsValue()
                            && daODeviceRawData.GetDiagnoseRegisterAtIndex(1).GetIsValue()
                            && daODeviceRawData.GetDiagnoseRegisterAtIndex(7).GetIsValue()
                            && daODeviceRawData.GetDiagnoseRegisterAtIndex(9).GetIsValue())
                        {
                            INTError.DatEintragen("Add Known Device " + DeviceIndex.ToString());
                            // Being async void, this method returns to its caller at this await;
                            // the setup below runs three seconds later and callers cannot await
                            // its end, so they poll GetDataComplete instead.
                            await System.Threading.Tasks.Task.Delay(3000);
                            // SetUpKnownDevice is async void as well and is not awaited, so it may
                            // still be waiting for the PE file number when this method finishes.
                            this.SetUpKnownDevice(DeviceIndex);
                        }

                        else if (daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(1).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(7).GetIsValue())
                        {
                            // A nonzero second value of register 0 means the device is set up as
                            // unknown; zero routes it to the old ES path.
                            if (daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetValue2() != 0)
                            {
                                INTError.DatEintragen("Add Unknown Device " + DeviceIndex.ToString());
                                this.SetUpUnknownDevice(DeviceIndex);
                            }
                            else
                            {
                                INTError.DatEintragen("Add Old ES " + DeviceIndex.ToString());
                                this.SetUpOldES(DeviceIndex);
                            }
                        }
                        else
                        {
                            // Nothing is set up in this case; only a log entry is written.
                            INTError.DatEintragen("Not all Telegrams available " + DeviceIndex.ToString());
                        }

                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetDAODeviceSimpleTelegramsAvailable", ex);
                }
            }

            /// <summary>
            /// Sets the DAO device simple for demo in function package
            /// </summary>
            public void SetDAODeviceSimpleDemo(int DeviceIndex)
            {
                try
                {
                    // Mirrors the telegram classification for demo connections, without the delay
                    // and without log entries; when neither register condition holds nothing
                    // happens.
                    if (ConnectTyp == EnumConnectTyp.ConnectDemo)
                    {
                        DAODeviceRawData daODeviceRawData = this.daoFactory.GetDAORohdatenAtIndex(DeviceIndex);
                        DAODeviceSimpleNew daODeviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                        if (daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(1).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(7).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(9).GetIsValue())
                        {
                            this.SetUpKnownDevice(DeviceIndex);
                        }

                        else if (daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(1).GetIsValue() && daODeviceRawData.GetDiagnoseRegisterAtIndex(7).GetIsValue())
                        {
                            if (daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetValue2() != 0)
                            {
                                this.SetUpUnknownDevice(DeviceIndex);
                            }
                            else
                            {
                                this.SetUpOldES(DeviceIndex);
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetDAODeviceSimpleDemo", ex);
                }
            }

            /// <summary>
            /// Sets the DAO device simple deviceselection for selection in function package.
            /// </summary>
            public void SetDAODeviceSimpleDeviceSelection(int DeviceIndex)
            {
                try
                {
                    // For device selection no registers are checked; SetUpDeviceSelection is
                    // called directly for the index.
                    if (ConnectTyp ==  EnumConnectTyp.ConnectDeviceSelection)
                    {
                        DAODeviceSimpleNew daODeviceSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                        SetUpDeviceSelection(DeviceIndex);
                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetDAODeviceSimpleDeviceSelection", ex);
                }
            }
            /// <summary>
            /// Builds the known device's identity from raw registers, then resolves family, device,
            /// family version and parameter version from diagnosticDB in that order, each step
            /// needing the one before.
            /// </summary>
            private async void SetUpKnownDevice(int DeviceIndex)
            {
                try
                {
                    DAODeviceRawData daODeviceRawData = this.daoFactory.GetDAORohdatenAtIndex(DeviceIndex);
                    DAODeviceSimpleNew daOGeraetSimple = daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex);
                    // Register 1's value becomes the serial number, narrowed to int.
                    daOGeraetSimple.dAODevice.Seriennr = (int)daODeviceRawData.GetDiagnoseRegisterAtIndex(1).GetValue();
                    // Visu_ID is the high byte of register 0's first value; InitLiveData later
                    // uses it to pick log definitions.
                    daOGeraetSimple.Visu_ID = Helpers.GetHighByte(daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetValue1());
                    daOGeraetSimple.dAODevice.DeviceTyp = EnumDeviceTyp.DefinedDevice;
                    // The number decoded from register 0's second value decides below whether
                    // article data is read from the last register 0 message.
                    int DeviceNumber = Helpers.GetArtHNr(daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetValue2());
                    Int32 nr = daODeviceRawData.GetDiagnoseRegisterAtIndex(7).GetValue2();
                    INTError.LogEintragen("Byte fuer visuID + ArtikelNr: " + Helpers.Message2string(daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetLastMessage()));
                    // Only numbers from 0 to 999 set the article and family article; outside that
                    // range FamArtikel keeps whatever value it had before.
                    if (DeviceNumber >= 0 && DeviceNumber <= 999) {
                        this.SetArticelNr(daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetLastMessage(), DeviceNumber, DeviceIndex);
                        this.SetFamArtikel(daODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetLastMessage(), DeviceNumber, DeviceIndex);
                        // All three sensor types start as PTC; GetSensorTyp can later replace them
                        // with values from the local database.
                        daOGeraetSimple.dAODevice.Motortyp = EnumMotorTyp.PTC;
                        daOGeraetSimple.dAODevice.HeissgasTyp = EnumEinzelTyp.PTC;
                        daOGeraetSimple.dAODevice.OelTyp = EnumEinzelTyp.PTC;
                    }

                    // FamArtikel "A000" or "S000" skips the whole database chain and goes to
                    // SetUpOldES at the end.
                    if (daOGeraetSimple.FamArtikel != "A000" && daOGeraetSimple.FamArtikel != "S000")
                    {

                        // Each later lookup depends on this family; if it is null, the remaining
                        // fields stay unset and the device is marked as not listed below.
                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily = this.diagnosticDB.GetDeviceFamilyViaFamArtikel(daOGeraetSimple.FamArtikel);
                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily != null)
                        {
                            // First tries an exact match on article number, family id and
                            // appVariante.
                            daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList = this.diagnosticDB.GetDevice(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).ArticleNr, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID, appVariante);
                            if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList == null)
                            {
                                // Fallback: any device of the family; taking it marks the device
                                // as restricted because the exact article was not found.
                                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList = (this.diagnosticDB.GetDeviceViaFamID(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID, appVariante));
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList != null)
                                {
                                    daoFactory.SetRestrictedDevice(DeviceIndex, true);
                                }
                            }
                            if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList != null)
                            {
                                // Looks for a family version matching the device's version
                                // directly.
                                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = this.diagnosticDB.GetDeviceFamilyVersion(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).DeviceVersion);
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions == null)
                                {
                                    // Fallback: all versions of the family sorted by vonVersion5,
                                    // then the first whose vonVersion5 to bisVersion5 range
                                    // contains DeviceVersion. For version 12 with ranges 1-10 and
                                    // 11-20, the second entry is chosen.
                                    List<DAODeviceFamilyVersions> test = this.diagnosticDB.GetAllDeviceFamilyVersions(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily.GeraeteFam_ID);
                                    test = test.OrderBy(o => o.vonVersion5).ToList();
                                    daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = test.LastOrDefault();
                                    bool vonBis = false;
                                    foreach (DAODeviceFamilyVersions geraeteFamilyVersions in test)
                                    {
                                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).DeviceVersion >= geraeteFamilyVersions.vonVersion5 && daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).DeviceVersion <= geraeteFamilyVersions.bisVersion5)
                                        {
                                            daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = geraeteFamilyVersions;
                                            vonBis = true;
                                            break;
                                        }
                                    }
                                    // When no range fits, the version with the highest vonVersion5
                                    // is used and the device is marked restricted; an empty list
                                    // leaves the version null.
                                    if (!vonBis)
                                    {
                                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions = test.LastOrDefault();
                                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions != null)
                                        {
                                            daoFactory.SetRestrictedDevice(DeviceIndex, true);
                                        }
                                    }
                                }
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions != null)
                                {
                                    
                                    // Candidates are filtered by device id, family version id,
                                    // DP_ID and Visu_ID; one candidate is used directly, several
                                    // are told apart by the PE file number.
                                    List<DAOParaDeviceVersion> lDAOParaDeviceVersions = this.diagnosticDB.GetAllPossibleDAOParaDeviceVersion(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList.Geraete_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions.FamVersion_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODevice.DP_ID, daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).Visu_ID);
                                    if(lDAOParaDeviceVersions.Count == 1)
                                    {
                                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = lDAOParaDeviceVersions[0];
                                    }
                                    else if (lDAOParaDeviceVersions.Count > 1)
                                    {
                                        var count = 0;
                                        // Polls for up to 20 rounds of 250 ms, about five seconds,
                                        // and stops early once PE_Filenummer is no longer "0".
                                        while (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODevice.PE_Filenummer == "0")
                                        {
                                            // A read request is sent on rounds 0, 4, 8, 12 and 16,
                                            // five requests at most, with waits in between for the
                                            // answer to arrive.
                                            if (count % 4 == 0)
                                            {
                                                this.cC.sendLiveCommand(Helpers.KOMMANDO.ParaLesen, (Int32)Parameter.PARA_NrPEFilenummer, 0);
                                            }
                                            await System.Threading.Tasks.Task.Delay(250);
                                            count++;
                                            if (count >= 20)
                                                break;
                                        }
                                        // After a timeout PE_Filenummer is still "0" and the first
                                        // candidate is used.
                                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODevice.PE_Filenummer != "0")
                                        {
                                            var Filenummer = Helpers.ConvertToConfigFilePE(daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODevice.PE_Filenummer);
                                            foreach (DAOParaDeviceVersion paraDeviceVersion in lDAOParaDeviceVersions)
                                            {
                                                // The converted file number is matched against each
                                                // candidate's ConfigFile_PE; the first match wins,
                                                // otherwise the first candidate is the fallback.
                                                if (paraDeviceVersion.ConfigFile_PE == Filenummer)
                                                {
                                                    daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = paraDeviceVersion;
                                                    break;
                                                }
                                            }
                                            if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion == null)
                                            {
                                                daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = lDAOParaDeviceVersions[0];
                                            }
                                        }
                                        else
                                        {
                                            daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion = lDAOParaDeviceVersions[0];
                                        }

                                    }
                                }
                            }
                        }
                        // The device counts as listed in the database only when all four lookups
                        // produced a result.
                        if (daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamily == null
                            || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceList == null
                            || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAODeviceFamilyVersions == null
                            || daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).dAOParaDeviceVersion == null)
                        {
                            daoFactory.SetDeviceListedInDatabase(DeviceIndex, false);
                        }
                        else
                        {
                            daoFactory.SetDeviceListedInDatabase(DeviceIndex, true);
                            // If no device is active yet, the device at index 0 becomes active,
                            // whichever index was just set up.
                            if(daoFactory.GetAktivesDAOGeraetSimple() == null)
                            {
                                daoFactory.SetAktivesDAOGeraetSimple(0);
                            }
                        }
                        // Header and customer setup runs whether or not the device was listed,
                        // before the completion flag is set.
                        this.SetUpHeaderAndCustomer(DeviceIndex);
                        // Setting this last makes GetDataComplete report true only after all
                        // lookups and the PE file wait above are done.
                        daoFactory.GetDAOGeraetSimpleAtIndex(DeviceIndex).IsDataComplete=true;
                        return;
                    }

                    // Reached for family articles "A000" and "S000", which are handled as old ES
                    // devices instead.
                    this.SetUpOldES(DeviceIndex);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(this.TAG + ".SetUpKnownDevice", ex);
                }
            }
        }
    }
}
