/*
 * Acts as the hub that ties together the device data held in a DAOFactory, a diagnostic database,
 * a file helper and a CentralCommunication instance. Most members wrap their body in try/catch and
 * report failures through INTError.ErrEintrag instead of throwing, returning a fallback value
 * where they have a result. The constructor stores the settings, builds the file helper and
 * database, and then calls Init, which recreates the factory and the communication object and
 * wires a one-second dispatcher timer to Bluetooth signal-strength changes. LogTelegrammsAsync
 * turns each live-data sample into a semicolon-separated line, buffers lines and writes them to
 * the log file in batches, and feeds the per-device chart series. The article-number methods build
 * display strings from a byte, a main number and diagnostic register 9, and they also set the
 * device's DP_ID; a change in DP_ID on the active device makes LogTelegrammsAsync reload its
 * column list.
 */
using System.ComponentModel;
using Microsoft.Maui.Dispatching;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;

namespace XamarinDatalayerPCL.Misc
{
    public partial class DataCentral
    {

        /// <summary>
        /// Prefix for the source names passed to INTError.ErrEintrag; some methods below spell out
        /// the same prefix as a literal instead.
        /// </summary>
        readonly string TAG = "XamarinDatalayerPCL.Misc.DataCentral";

        /// <summary>
        /// Loaded once by LogTelegrammsAsync when it is null, or replaced through
        /// SetStatusUniversell.
        /// </summary>
        private List<StatusUniversell>? statusUniversell;
        public DAOFactory? daoFactory;
        /// <summary>
        /// Column definitions for the live-data log; LogTelegrammsAsync reloads them when they are
        /// null or when the active device's DP_ID differs from the one seen on the previous call.
        /// </summary>
        private List<LogInfo>? infos;

        /// <summary>
        /// Holds up to 20 buffered samples (rows, indexed by DiagrammZähler) for up to 20 list
        /// positions (columns) while LogTelegrammsAsync runs in minute mode; the rows are flushed
        /// to the series together.
        /// </summary>
        private readonly DiagrammValues[,] diagrammFeld = new DiagrammValues[21, 20];
        public int Offset { get; set; }

        private EnumConnectTyp ConnectTyp;
        /// <summary>
        /// True while the low-signal countdown is active, so repeated weak BLESignal updates do not
        /// restart it.
        /// </summary>
        private bool TimerRunning;


        /// <summary>
        /// Index of the device whose live-data series LogTelegrammsAsync fills; Init resets it to 0
        /// and SetActualDevice keeps it in step with the factory.
        /// </summary>
        private int AktuellesGeraet;
        /// <summary>
        /// Row cursor into diagrammFeld; it is set to -1 after a direct append so that the
        /// increment at the end of LogTelegrammsAsync brings it back to 0.
        /// </summary>
        private int DiagrammZähler;

        /// <summary>
        /// Static, so the USB communication object set by SetIConn is shared by every DataCentral
        /// instance.
        /// </summary>
        public static ICommUSB? comm = null;
        public CentralCommunication? cC;
        /// <summary>
        /// Static and replaced by each constructor call, so the last constructed instance decides
        /// the file root for all instances.
        /// </summary>
        public static FileHelper? fh;
        public bool BLE_disconnected = false;
        public int LineCounter;
        private bool isSetToRootPage = false;
        public static IFileHelperService? fileHelper;
        /// <summary>
        /// Kept so that ChangeLanguageForPDF and SetSensorTyp can build further databases on the
        /// same connection service.
        /// </summary>
        public ISQLConnectionService intspectorImpl;

        public DiagnosticDatabase? diagnosticDB;


        private int bleReconnectCounter;
        public int BleReconnectCounter
        {
            get => bleReconnectCounter;
            set => bleReconnectCounter = value;
        }

        /// <summary>
        /// Created in Init from the current application's dispatcher; its Tick handler runs the
        /// low-signal countdown.
        /// </summary>
        private IDispatcherTimer DataCenterDispatcherTimer = null;
        /// <summary>
        /// Remaining one-second ticks during which a weak signal is tolerated; set to 5 when the
        /// countdown starts.
        /// </summary>
        private int _TimeWithLowRSSI;

        private MemoryStream LiveDataStream;
        private MemoryStream INTspectionMemoryStream;

        private string _ActiveLanguage = "default";
        public string ActiveLanguage { get => _ActiveLanguage; set => _ActiveLanguage = value; }



        /// <summary>
        /// The order of steps matters: the language is stored before SetISQLConnectionImpl so that
        /// the DiagnosticDatabase is built with it, and Init runs last because CentralCommunication
        /// needs accessLevel. An exception in a step before Init is only logged and skips the
        /// remaining steps, leaving the instance partly set up.
        /// </summary>
        public DataCentral(int variante, int _accessLevel, string AppPfad, string language, ISQLConnectionService sQLConnectionService, IFileHelperService fileHelperService)
        {
            try
            {
                Offset = 0;
                appVariante = variante;
                accessLevel = _accessLevel;
                ActiveLanguage = language;

                // All file writes in LogTelegrammsAsync go through this helper, which is rooted at
                // AppPfad.
                fh = new FileHelper(AppPfad, fileHelperService);

                SetISQLConnectionImpl(sQLConnectionService);

                Init();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DataCentral", ex);
            }
        }


        /// <summary>
        /// Init can be called again to reset the instance: it replaces the device factory and the
        /// communication object, so any previously loaded device data is dropped. It needs
        /// Application.Current, because the timer is taken from that dispatcher; if
        /// Application.Current is missing, the exception is logged and the timer is left unset.
        /// </summary>
        public void Init()
        {
            try
            {
                daoFactory = new DAOFactory();

                if (cC != null)
                {
                    cC = null;
                }

                cC = new CentralCommunication(this, accessLevel);
                // Routes every BLEData property change to BLEData_PropertyChanged, which starts
                // the timer created below.
                cC.BLEData.PropertyChanged += BLEData_PropertyChanged;

                AktuellesGeraet = 0;

                // CreateTimer binds the timer to the application's dispatcher, so Tick runs on
                // that dispatcher's thread.
                DataCenterDispatcherTimer = Microsoft.Maui.Controls.Application.Current.Dispatcher.CreateTimer();

                // While the signal stays below -80, each tick uses up one unit of
                // _TimeWithLowRSSI. Starting from 5, ticks one to five count down to 0 and the
                // sixth tick stops the timer, about six seconds in all. A tick that finds the
                // signal back at or above -80 stops the timer at once. Either way TimerRunning is
                // cleared, so the next weak reading can start a new countdown.
                DataCenterDispatcherTimer.Tick += (s, e) =>
                {
                    if (cC.BLEData.BLESignal < -80) //"-80" represents an arbitrary threshold, which means a poor connectionstrength
                    {
                        if (_TimeWithLowRSSI > 0)
                        {
                            --_TimeWithLowRSSI;
                            DataCenterDispatcherTimer.Start();
                            return;
                        }

                        TimerRunning = false;
                        DataCenterDispatcherTimer.Stop();
                        return;
                    }

                    TimerRunning = false;
                    DataCenterDispatcherTimer.Stop();

                };

            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Init", ex);
            }

        }

        /// <summary>
        /// Only the value 1 selects Fahrenheit; 0, 2 or any other value clears it. The flag is
        /// static on Helpers, so it applies program-wide.
        /// </summary>
        public void SetEinheit(int isFahrenheitp)
        {
            try
            {
                if (isFahrenheitp == 1)
                {
                    Helpers.isFahrenheit = true;
                }
                else
                {
                    Helpers.isFahrenheit = false;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag("XamarinDatalayerPCL.Misc.DataCentral.SetEinheit", ex);
            }
        }

        public bool GetIsFeahrenheit()
        {
            try
            {
                return Helpers.isFahrenheit;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag("XamarinDatalayerPCL.Misc.DataCentral.GetIsFeahrenheit", ex);
                return Helpers.isFahrenheit;
            }
        }

        public void SetPressure(bool isPSIp)
        {
            try
            {
                isPSI = isPSIp;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag("XamarinDatalayerPCL.Misc.DataCentral.SetPressure", ex);
            }
        }

        public void SetAccessLevel(int level)
        {
            try
            {
                accessLevel = level;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag("XamarinDatalayerPCL.Misc.DataCentral.SetAccessLevel", ex);
            }
        }

        /// <summary>
        /// Maps the stored level to an odd number, accessLevel * 2 + 1; for example, level 0 gives
        /// 1 and level 2 gives 5.
        /// </summary>
        public int GetAccessLevel()
        {
            int access = 0;
            try
            {
                access = (accessLevel * 2) + 1;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag("XamarinDatalayerPCL.Misc.DataCentral.GetAccessLevel", ex);
            }

            return access;
        }


        public bool GetIsSetToRootPage()
        {
            try
            {
                return isSetToRootPage;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IsSetToRootPage", ex);
            }

            return false;
        }

        public void SetIsSetToRootpage(bool value)
        {
            try
            {
                isSetToRootPage = value;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetIsSetToRootpage", ex);
            }
        }

        /// <summary>
        /// Discards all device data held by the factory; the communication object and the timer
        /// from Init stay as they are.
        /// </summary>
        public void ResetDAOFactory()
        {
            try
            {
                daoFactory = new DAOFactory();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ResetDAOFactory", ex);
            }
        }



        /// <summary>
        /// Builds the diagnostic database with the current ActiveLanguage, so a language change
        /// takes effect only after this method is called again.
        /// </summary>
        public void SetISQLConnectionImpl(ISQLConnectionService impl)
        {
            try
            {
                intspectorImpl = impl;
                diagnosticDB = new DiagnosticDatabase(intspectorImpl, ActiveLanguage);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetISQLConnectionImpl", ex);
            }
        }

        /// <summary>
        /// Replaces the diagnostic database with an English one while ActiveLanguage keeps its
        /// value; calling SetISQLConnectionImpl with intspectorImpl afterwards rebuilds the
        /// database in the active language.
        /// </summary>
        public void ChangeLanguageForPDF()
        {
            try
            {
                diagnosticDB = new DiagnosticDatabase(intspectorImpl, "en");
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ChangeLanguageForPDF", ex);
            }
        }

        /// <summary>
        /// If no diagnostic database has been built, the resulting exception is logged rather than
        /// thrown.
        /// </summary>
        public void CloseISQLConnectionImpl()
        {
            try
            {
                diagnosticDB.Close();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CloseISQLConnectionImpl", ex);
            }
        }

        public void SetIConn(ICommUSB pcomm)
        {
            try
            {
                comm = pcomm;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetIConn", ex);
            }
        }

        /// <summary>
        /// Each call appends one line to the in-memory logString: the time of day, then one value
        /// per LogInfo from GetIDTelegrammPart. For entries with PositionInListe below 20, the
        /// value is also added to the chart series of the device at AktuellesGeraet. The file is
        /// written only when 16 lines have accumulated, when FilenameChanged is set, or when the
        /// target file does not exist yet.
        /// </summary>
        public void LogTelegrammsAsync(string pathName, string activeLogFile, long timcounter, int timeraster, bool FilenameChanged)
        {
            try
            {
                DAODevice dao_device = GetActiveDAODeviceSimple().dAODevice;

                // Reloads the columns on first use or after the active device's DP_ID changes;
                // old_DPID is updated below so that the next call compares against this device.
                if (infos == null || old_DPID != dao_device.DP_ID)
                {
                    infos = diagnosticDB.GetLogInfoObjects(GetActiveDAODeviceSimple().dAODevice.DP_ID, GetActiveDAODeviceSimple().Visu_ID);
                }

                if (statusUniversell == null)
                {
                    statusUniversell = diagnosticDB.GetStatusUniversellObj();
                }

                string TelegrammString = "";

                old_DPID = dao_device.DP_ID;

                // The format gives the time of day with an optional tenth of a second, for example
                // 14:03:07.5, or 14:03:07 when the tenth is zero.
                TelegrammString = (DateTime.Now).ToString("HH:mm:ss.F") + ";";

                string counter = "";
                bool istime = true;
                // Elapsed time is the sample count times whole seconds per sample, with timeraster
                // in milliseconds divided using integer division; for timcounter 30 and timeraster
                // 1000, temp is 30 and the label is 30s.
                long temp = timcounter * (timeraster / 1000);

                // After 600 samples the label switches to minutes and the chart switches to
                // buffered mode; for timcounter 700 and timeraster 1000, temp becomes 700 / 60 =
                // 11 and the label is 11min 40s, with the seconds taken from 700 % 60.
                if (timcounter > 599)
                {
                    temp = temp / 60;
                    counter = temp.ToString() + "min " + (timcounter % 60).ToString() + "s";
                    istime = false;
                }
                else
                {
                    counter = temp.ToString() + "s";
                }

                foreach (LogInfo info in infos)
                {

                    // PositionInListe counts from 1 here, so position p feeds list p - 1 of
                    // liveData.werte.
                    var part = GetIDTelegrammPart(AktuellesGeraet, info);
                    TelegrammString += part.ToString() + ";";
                    if (info.PositionInListe < 20)
                    {
                        if (istime)
                        {
                            DiagrammValues diagrammValues = new DiagrammValues(counter, part);

                            // Once a series holds more than 600 points, its oldest point is
                            // dropped before each new one is added, which keeps it at 601 points.
                            if (daoFactory.GetDAOGeraetSimpleAtIndex(AktuellesGeraet).liveData.werte.ElementAt(info.PositionInListe - 1).Count > 600)
                            {
                                daoFactory.GetDAOGeraetSimpleAtIndex(AktuellesGeraet).liveData.werte.ElementAt(info.PositionInListe - 1).RemoveAt(0);
                            }

                            daoFactory.GetDAOGeraetSimpleAtIndex(AktuellesGeraet).liveData.werte.ElementAt(info.PositionInListe - 1).Add(diagrammValues);
                            // Set to -1 so that the increment after the loop leaves DiagrammZähler
                            // at 0, meaning no rows are buffered.
                            DiagrammZähler = -1;
                        }
                        else
                        {
                            // In minute mode the value is parked in the current buffer row instead
                            // of being charted right away.
                            diagrammFeld[DiagrammZähler, info.PositionInListe - 1] = new DiagrammValues(counter, part);
                        }
                    }
                }
                // After 20 buffered rows (DiagrammZähler goes from 19 to 20), all rows are
                // appended to the series oldest first and the cursor returns to 0. In seconds mode
                // the counter goes from -1 to 0 here and never reaches this branch.
                if (++DiagrammZähler > 19)
                {
                    for (int j = 0; j < 20; j++)
                    {
                        foreach (LogInfo info in infos)
                        {
                            if (info.PositionInListe < 20)
                            {
                                if (daoFactory.GetDAOGeraetSimpleAtIndex(AktuellesGeraet).liveData.werte.ElementAt(info.PositionInListe - 1).Count > 600)
                                {
                                    daoFactory.GetDAOGeraetSimpleAtIndex(AktuellesGeraet).liveData.werte.ElementAt(info.PositionInListe - 1).RemoveAt(0);
                                }

                                daoFactory.GetDAOGeraetSimpleAtIndex(AktuellesGeraet).liveData.werte.ElementAt(info.PositionInListe - 1).Add(diagrammFeld[j, info.PositionInListe - 1]);
                            }
                        }
                    }

                    DiagrammZähler = 0;
                }

                TelegrammString += "\r\n";
                LineCounter++;

                // The new file name is fetched on every call but used only when FilenameChanged is
                // set.
                string neues_logfile = GetSaveName(EnumFileType.LOG_Datei);
                string tempLogString = logString;

                // Lines buffered for the old file are flushed to it before the switch, and the
                // line from this call goes to the new file. activeLogFile is a parameter, so the
                // new name lasts only for the rest of this call.
                if (FilenameChanged)
                {

                    tempLogString = logString;
                    logString = "";
                    LineCounter = 0;
                    fh.RENTADEX_Write("_data", pathName, activeLogFile, tempLogString);
                    activeLogFile = neues_logfile;
                }

                // When the target file is missing, a header row is written straight to it first.
                // The header holds a time column, then each LogInfo's localized name, with its
                // unit in brackets when Einheit_ID is not 0. The current data line waits in
                // dataLine and is restored afterwards.
                if (!fh.RENTADEX_FileExists("_data", pathName, activeLogFile)) //first line-> Header
                {
                    string dataLine = TelegrammString;
                    TelegrammString = "\"Zeit[s]\";";

                    foreach (LogInfo info in infos)
                    {
                        TelegrammString += "\"" + GetLocalizedString(info.Uebersetzungs_ID);

                        if (info.Einheit_ID != 0)
                            TelegrammString += "[" + IdUnitToUnitText(info.Einheit_ID, GetActualDevice()) + "]";

                        TelegrammString += "\";";
                    }
                    TelegrammString += "\r\n";
                    fh.RENTADEX_Write("_data", pathName, activeLogFile, TelegrammString);
                    TelegrammString = dataLine;
                }

                logString += TelegrammString;

                // Flushes every 16 lines: LineCounter is 16 on the first check that passes, and
                // then the counter and the buffer are reset.
                if (LineCounter > 15)
                {
                    tempLogString = logString;
                    logString = "";
                    LineCounter = 0;
                    fh.RENTADEX_Write("_data", pathName, activeLogFile, tempLogString);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".LogTelegrammsAsync", ex);
            }


        }


        /// <summary>
        /// Returns the list last loaded by LogTelegrammsAsync or set by SetLiveDataInfos; it is
        /// null before either has run.
        /// </summary>
        public List<LogInfo> GetLiveDataInfos()
        {
            try
            {
                return infos;

            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetLiveDataInfos", ex);
            }

            return null;
        }

        /// <summary>
        /// LogTelegrammsAsync replaces a list set here when the active device's DP_ID differs from
        /// old_DPID.
        /// </summary>
        public void SetLiveDataInfos(List<LogInfo> logInfos)
        {
            try
            {
                infos = logInfos;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetLiveDataInfos", ex);
            }
        }

        /// <summary>
        /// Null until LogTelegrammsAsync first loads the list or SetStatusUniversell sets it.
        /// </summary>
        public List<StatusUniversell> GetStatusUniversell()
        {
            try
            {
                return statusUniversell;

            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetStatusUniversell", ex);
            }

            return null;
        }
        public void SetStatusUniversell(List<StatusUniversell> status)
        {
            try
            {
                statusUniversell = status;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetStatusUniversell", ex);
            }
        }


        /// <summary>
        /// Reacts only to BLESignal changes. A reading below -80 starts the one-second countdown
        /// with five ticks of tolerance, unless the countdown is already running. Readings at or
        /// above -80 are left to the Tick handler, which stops the timer on its next tick.
        /// </summary>
        private void BLEData_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "BLESignal")
                {
                    if (cC.BLEData.BLESignal < -80) //"-80" represents an arbitrary threshold, which means a poor connectionstrength
                    {
                        if (!TimerRunning)
                        {
                            TimerRunning = true;
                            int disconnectionUncertainty = 5;
                            _TimeWithLowRSSI = disconnectionUncertainty;
                            DataCenterDispatcherTimer.Interval = TimeSpan.FromSeconds(1);
                            DataCenterDispatcherTimer.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".BLEData_PropertyChanged", ex);
            }
        }

        public EnumConnectTyp GetConnectTyp()
        {
            try
            {
                return ConnectTyp;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetConnectTyp", ex);
            }

            return ConnectTyp;
        }

        public void SetConnectTyp(EnumConnectTyp connectTyp)
        {
            try
            {
                ConnectTyp = connectTyp;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetConnectTyp", ex);
            }
        }

        public int GetActualDevice()
        {
            int ret = -1;
            try
            {
                ret = daoFactory.GetAktivesGeraetIndex();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetActualDevice", ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns -1 when the factory has no active device, even if GeräteIndex itself is valid,
        /// and returns 0 when the lookup throws.
        /// </summary>
        public int GetVisuID(int GeräteIndex)
        {
            int VisuID = 0;
            try
            {
                if (daoFactory.GetAktivesGeraetIndex() == -1)
                {
                    return -1;
                }

                VisuID = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAOParaDeviceVersion.VISU_ID;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".getVisu", ex);
            }
            return VisuID;
        }

        /// <summary>
        /// Keeps the local index used by LogTelegrammsAsync and the factory's active device in step
        /// by setting both from the same argument.
        /// </summary>
        public void SetActualDevice(int aktuellesGeraet)
        {
            try
            {
                AktuellesGeraet = aktuellesGeraet;
                daoFactory.SetAktivesDAOGeraetSimple(aktuellesGeraet);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetActualDevice", ex);
            }

        }

        /// <summary>
        /// Rebuilds ArticleNr from scratch and also sets DP_ID and Artikelnr on the device.
        /// Example: with register 9 valid, Value2 12, Value1 10042, byteExtra[1] 50 and hauptnr 7,
        /// the string grows from 12 to 12 R, then to 12 R 007 P, then to 12 R 007 P042. byteExtra
        /// must hold at least two bytes.
        /// </summary>
        public void SetArticelNr(byte[] byteExtra, int hauptnr, int GeräteIndex)
        {
            try
            {

                // Placeholder prefix that stays when register 9 is not valid or its Value2 is 0 or
                // less.
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr = "xx ";

                if (daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetIsValue())
                {
                    if (daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetValue2() > 0)
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr = Convert.ToString(daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetValue2()) + " ";
                    }
                }

                // Only byteExtra[1] is examined: 49, 50, 51 and 54 select a letter and DP_ID 1, 2,
                // 3 or 6, and any other value gives X with DP_ID 99.
                if (byteExtra[1] == 49)
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr += "A ";
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 1;
                }
                else if (byteExtra[1] == 50)
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr += "R ";
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 2;
                }
                else if (byteExtra[1] == 51)
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr += "S ";
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 3;
                }
                else if (byteExtra[1] == 54) // Entwicklung
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr += "A ";
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 6;
                }
                else
                {
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr += "X ";
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 99;
                }

                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr = hauptnr;
                // Main numbers with one or two digits are zero-padded to three digits and longer
                // ones are used as they are, so 7 becomes 007 and 1234 stays 1234.
                string strhauptnr = Convert.ToString(hauptnr);

                if (strhauptnr.Length == 1)
                {
                    strhauptnr = "00" + strhauptnr;
                }
                else if (strhauptnr.Length == 2)
                {
                    strhauptnr = "0" + strhauptnr;
                }

                if (daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetIsValue())
                {
                    string subnr;
                    // A Value1 above 9999 is marked P and has 10000 removed, so 10042 gives P042;
                    // smaller values are marked S, so 42 gives S042.
                    if (daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetValue1() > 9999)
                    {
                        subnr = Convert.ToString(daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetValue1() - 10000);
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr + strhauptnr + " P";
                    }
                    else
                    {
                        subnr = Convert.ToString(daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(9).GetValue1());
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr + strhauptnr + " S";
                    }

                    if (subnr.Length == 1)
                    {
                        subnr = "00" + subnr;
                    }
                    else if (subnr.Length == 2)
                    {
                        subnr = "0" + subnr;
                    }

                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr += subnr;
                }
                else
                {
                    // Without a valid register 9 the sub number becomes XXX; for example,
                    // byteExtra[1] 49 and hauptnr 7 give xx A 007 XXX.
                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr + strhauptnr + " XXX";
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetArticelNr", ex);
            }

        }



        /// <summary>
        /// Unlike SetArticelNr, this runs only while FamArtikel is still null, so the first call
        /// fixes the value and later calls change nothing, not even DP_ID. Appending to the null
        /// string yields just the letter, so byteExtra[1] 51 and hauptnr 42 give S042.
        /// </summary>
        public void SetFamArtikel(byte[] byteExtra, int hauptnr, int GeräteIndex)
        {
            try
            {
                if (daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel == null)
                {
                    if (byteExtra[1] == 49)
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel += "A";
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 1;
                    }
                    else if (byteExtra[1] == 50)
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel += "R";
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 2;
                    }
                    else if (byteExtra[1] == 51)
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel += "S";
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 3;
                    }
                    else if (byteExtra[1] == 54) // Entwicklung
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel += "A";
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 6;
                    }
                    else
                    {
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel += "X";
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID = 99;
                    }

                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr = hauptnr;
                    string strhauptnr = Convert.ToString(hauptnr);

                    if (strhauptnr.Length == 1)
                    {
                        strhauptnr = "00" + strhauptnr;
                    }
                    else if (strhauptnr.Length == 2)
                    {
                        strhauptnr = "0" + strhauptnr;
                    }

                    daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).FamArtikel + strhauptnr;


                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetFamArtikel", ex);
            }

        }

        public String GetArticelNr(int GeräteIndex)
        {
            string ret = "";
            try
            {
                ret = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetArticelNr", ex);
            }

            return ret;
        }

        public String GetArticelName(int GeräteIndex)
        {
            string ret = "";
            try
            {
                ret = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleName;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetArticelName", ex);
            }

            return ret;
        }

        public void SetArticelName(string artikelName, int GeräteIndex)
        {
            try
            {
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleName = artikelName;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetArticelName", ex);
            }
        }

        /// <summary>
        /// Returns -1 when the factory has no active device or the lookup throws; otherwise it
        /// returns the value of diagnostic register 1 of the given device.
        /// </summary>
        public long GetSerialNumber(int GeräteIndex)
        {
            try
            {
                if (daoFactory.GetAktivesGeraetIndex() == -1)
                {
                    return -1;
                }

                return daoFactory.GetDAORohdatenAtIndex(GeräteIndex).GetDiagnoseRegisterAtIndex(1).GetValue();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetSerialNumber", ex);
            }

            return -1;
        }

        public void SetArticelNameHeader(string artikelName, int GeräteIndex)
        {
            try
            {
                daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNameHeader = artikelName;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetArticelNameHeader", ex);
            }

        }

        /// <summary>
        /// Index -1 returns an empty string at once; for other indexes, an exception in the factory
        /// lookup also yields an empty string.
        /// </summary>
        public String GetArticelNameHeader(int GeräteIndex)
        {
            string ret = "";
            try
            {
                if (GeräteIndex == -1)
                {
                    return "";
                }

                return daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNameHeader;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "GetArticelNameHeader.", ex);
            }

            return ret;
        }

        /// <summary>
        /// EngineeringSample shows the bare number. Regular, CostumerSerialNumber and
        /// DeviceDescription show the device's Bezeichnung when it is set, and otherwise the
        /// localized b_SerialNumber label followed by a colon and the number. NonVisible clears the
        /// header, and any other value leaves it unchanged.
        /// </summary>
        public void SetSerialNumberHeader(string serialNumber, int GeräteIndex, EnumSerialNumber SerialNumberEnum)
        {
            try
            {
                switch (SerialNumberEnum)
                {
                    case EnumSerialNumber.EngineeringSample:
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).SerialNumberHeader = serialNumber;
                        break;

                    case EnumSerialNumber.Regular:
                    case EnumSerialNumber.CostumerSerialNumber:
                    case EnumSerialNumber.DeviceDescription:

                        if (String.IsNullOrEmpty(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Bezeichnung))
                        {
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).SerialNumberHeader = GetLocalizedString("b_SerialNumber") + ": " + serialNumber;
                        }
                        else
                        {
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).SerialNumberHeader = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Bezeichnung;
                        }
                        break;

                    case EnumSerialNumber.NonVisible:
                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).SerialNumberHeader = "";
                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {

                INTError.ErrEintrag(TAG + ".SetSerialNumberHeader", ex);
            }
        }


        public String GetSerialNumberHeader(int GeräteIndex)
        {
            string ret = "";
            try
            {
                if (GeräteIndex == -1)
                {
                    return "";
                }

                return daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).SerialNumberHeader;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "GetSerialNumberHeader.", ex);
            }

            return ret;
        }

        /// <summary>
        /// True only when ArticleNr contains neither A 000 nor S 000 and diagnostic register 180
        /// holds a valid value. The register is read through the device entry's dAODeviceRawData
        /// rather than GetDAORohdatenAtIndex. A null ArticleNr throws, is logged and yields false.
        /// </summary>
        public bool isESDevice(int GeräteIndex)
        {
            bool ret = false;
            try
            {
                bool ISHauptnr_subnr = false;
                bool THauptnr_subnr = true;
                string artikelNr = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).ArticleNr;
                if (artikelNr.Contains("A 000") || artikelNr.Contains("S 000"))
                {
                    THauptnr_subnr = false;
                }

                ISHauptnr_subnr = daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(180).GetIsValue();
                ret = THauptnr_subnr && ISHauptnr_subnr;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".isESDevice", ex);
            }

            return ret;
        }

        /// <summary>
        /// 1...Heizstab; 2...Motor; 3...Öl;
        /// </summary>
        public void SetSensorTyp(int Typ, int Sensor, int GeräteIndex)
        {
            // Sensor 2 sets the motor type, 1 the hot-gas type and 3 the oil type, each first on
            // the in-memory device and then in the local database keyed by DP_ID, Artikelnr and
            // serial number; any other Sensor value does nothing. Typ is cast straight to the
            // enum, the serial number is narrowed to int for the database call, and every call
            // creates a new LocalDatabase.
            try
            {
                long serialNo = GetSerialNumber(GeräteIndex);

                LocalDatabase db = new LocalDatabase(intspectorImpl);

                if (serialNo != Int64.MaxValue)
                {
                    switch (Sensor)
                    {
                        case 2://Motor
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Motortyp = (EnumMotorTyp)Typ;
                            db.setMotorTyp(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID,
                                       daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr,
                                       (int)serialNo, (EnumMotorTyp)Typ);
                            break;

                        case 1://Heizstab
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.HeissgasTyp = (EnumEinzelTyp)Typ;

                            db.setHeissgasTyp(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID,
                                        daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr,
                                        (int)serialNo, (EnumEinzelTyp)Typ);
                            break;

                        case 3://Öl
                            daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.OelTyp = (EnumEinzelTyp)Typ;
                            db.setOelTyp(daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.DP_ID,
                                     daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex).dAODevice.Artikelnr,
                                     (int)serialNo, (EnumEinzelTyp)Typ);
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetSensorTyp", ex);
            }
        }

    }
}
