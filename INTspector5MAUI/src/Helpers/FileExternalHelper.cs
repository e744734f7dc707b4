/*
 * Saves the active device's data as files in a per-device folder and opens such files again to
 * load them into the app or send them to the device. For saving, each method builds text or takes
 * a stream from App.mDataCentral and hands it to App.SaveFileExternal with a folder name from
 * GetFolderName, returning the real path. For opening, OpenFile shows the platform picker and
 * checks the file name; the content then goes into the data layer, to ParameterImportBus, or to
 * the ParameterTransfer page after a password read. Live-data CSV logging keeps its buffer in
 * static fields, filled by SaveLiveData and emptied by SaveLiveDataRest. Most methods catch their
 * own exceptions, mostly logging them through INTError, and return null, false or an empty string
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Mopups.Services;
using System.Threading.Tasks;
using XamarinDatalayerPCL;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;
using static XamarinDatalayerPCL.Misc.Helpers;
using INTspector5MAUI.ViewModels;
using INTspector5MAUI.Services;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Keeps no per-instance state besides TAG. The live-log buffer and its counters are static, so
    /// a new FileExternalHelper, as created in GetDevicePath, shares them with every other
    /// instance.
    /// </summary>
    public class FileExternalHelper
    {
        /// <summary>
        /// Prefix of the source name passed to INTError.ErrEintrag; each method appends its own
        /// name, e.g. TAG + ".Savekdd".
        /// </summary>
        private readonly string TAG = "INTspector5MAUI.Helpers.FileExternalHelper";
        /// <summary>
        /// DP_ID of the device seen by the previous SaveLiveData call. When the active device's
        /// DP_ID differs, the log column list is reloaded; it starts at 0, and a null column list
        /// forces the load as well.
        /// </summary>
        private static int old_DPID = 0;
        /// <summary>
        /// Number of log lines buffered in logString since the last write. SaveLiveData writes the
        /// buffer once it exceeds 15, and a file change or SaveLiveDataRest resets it to 0.
        /// </summary>
        private static int LineCounter = 0;

        /// <summary>
        /// CSV lines not yet handed to SaveFileExternal; static, so one recording keeps one buffer
        /// across instances.
        /// </summary>
        private static string logString = "";

        /// <summary>
        /// Saves the event data as a QUICKSTART text file and returns its real path. For YF or
        /// ModbusHW devices outside demo mode it can first refresh the event memory under a
        /// timeout; the file is written only when that refresh succeeded or was never run, so a
        /// failed or timed-out refresh returns null.
        /// </summary>
        public async Task<string> Savekdd(bool refreshEventMemory)
        {
            try
            {
                // Three states: null means no refresh was run (other protocol, demo mode,
                // refreshEventMemory false, or the popup answer was not false), true a finished
                // refresh and false a failed one. Only null and true lead on to saving.
                bool? refresh = null;
                // The null-conditional chain makes a missing device, family version or extension
                // list yield false here instead of throwing.
                if ((App.mDataCentral.GetConnectTyp() != EnumConnectTyp.DEMO) && ((App.mDataCentral.GetActiveDAODeviceSimple()?.dAODeviceFamilyVersions?.Protokollerweiterungen?.Any(e => e == EnumProtocolExtensions.YF || e == EnumProtocolExtensions.ModbusHW) == true)
                    && App.mDataCentral.GetConnectTyp() != EnumConnectTyp.DEMO)) // only for YF-Protocol
                {

                    // The refresh runs only when the caller asked for it and PopUpInfobox returns
                    // false for the question. The other answer leaves refresh null, so the current
                    // data is saved without refreshing.
                    if (refreshEventMemory && (await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString(""), App.mDataCentral.GetLocalizedString("b_RefreshEventMemory"), App.mDataCentral.GetLocalizedString("b_Yes"), App.mDataCentral.GetLocalizedString("b_No")) == false))
                    {
                        // Shows the updating notice; the PopAllAsync calls below close it
                        // whichever way the refresh ends.
                        await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString(""), App.mDataCentral.GetLocalizedString("b_Updating"));
                        try
                        {
                            // iOS gets 120 s, other platforms 60 s. If
                            // TaskTimeoutHelper.WithTimeout throws, e.g. on expiry, the catch
                            // clears the popups, shows the timeout message and returns null
                            // without saving.
                            int timeout = 60;
                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                                timeout = 120;
                            refresh = await TaskTimeoutHelper.WithTimeout(RefreshEventMemory(),
                                              TimeSpan.FromSeconds(timeout));
                        }
                        catch (Exception ex)
                        {
                            refresh = false;
                            await MopupService.Instance.PopAllAsync(true);
                            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString(""), App.mDataCentral.GetLocalizedString("b_UpdateEventlistFailedTimeout "), App.mDataCentral.GetLocalizedString("b_OK"));
                            return null;
                        }

                        // True only closes the notice. False closes it and reports the failure,
                        // and the save below is skipped because refresh is then neither true nor
                        // null.
                        if (refresh == true)
                        {   
                            await MopupService.Instance.PopAllAsync(true);
                        }
                        else
                        {
                            await MopupService.Instance.PopAllAsync(true);
                            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString(""), App.mDataCentral.GetLocalizedString("b_UpdateEventlistFailed"), App.mDataCentral.GetLocalizedString("b_OK"));
                        }
                        
                    }
                }

                if (refresh == true || (!refresh.HasValue))
                {
                    string content = null;
                    // Collects the optional parameter text appended behind the demo data.
                    MemoryStream datalog = new MemoryStream();
                    // Parameter pairs are added only while the parameter state is not IDLE; the
                    // leading newline puts them on a line of their own after the event data.
                    if (App.mDataCentral.cC.ParameterStatus != PARASTATUS.IDLE)
                    {
                        content = Environment.NewLine + AddKPDContent();
                        var bytes = System.Text.Encoding.UTF8.GetBytes(content);
                        datalog.Write(bytes, 0, bytes.Length);
                    }

                    // GetDemoData supplies the event data; the using disposes that stream once the
                    // text has been written.
                    using (MemoryStream stream = App.mDataCentral.GetDemoData())
                    {
                        if (datalog != null)
                        {
                            // Write left datalog at its end; without rewinding, CopyTo would copy
                            // nothing. CopyTo then writes at the target stream's current position.
                            datalog.Position = 0;
                            datalog.CopyTo(stream);
                        }

                        // Rewinds the combined stream so ReadToEnd returns everything from the
                        // start.
                        stream.Seek(0, SeekOrigin.Begin);

                        using (var reader = new StreamReader(stream))
                        {
                            // The name comes from GetSaveName for QUICKSTART and the folder from
                            // GetFolderName; the URI returned by SaveFileExternal is turned into a
                            // real path for display.
                            var saveName = App.mDataCentral.GetSaveName(EnumFileType.QUICKSTART);
                            var folderPath = GetFolderName();
                            var filepath = await App.SaveFileExternal.CreateFolderAndTextFileAsync(folderPath, saveName, reader.ReadToEnd());
                            return App.SaveFileExternal.GetRealPathFromUri(filepath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and the method falls through to return null.
                INTError.ErrEintrag(TAG + ".Savekdd", e);
            }
            return null;
        }

        /// <summary>
        /// Writes the active device's parameters as a kpd file and returns its real path, or null
        /// when the device has no register list or an exception was logged. Layout: a timestamp
        /// (MM/dd/yyyy HH:mm:ss), kunde, standort, anlage and Bezeichnung each on its own line,
        /// then one line of id:value| pairs. The kpd readers in this class use only that last line.
        /// </summary>
        public async Task<string> Savekpd()
        {
            try
            {
                // In demo mode this starts loading the demo parameters when the device has none
                // yet, so the list read next can be filled.
                LoadDemoParameter();
                int pos = App.mDataCentral.GetActualDevice();
                var list = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(pos).dAOParaRegister;
                if (list != null)
                {
                    var saveName = App.mDataCentral.GetSaveName(EnumFileType.PARAMETER);
                    var activeGeraetDB = App.mDataCentral.daoFactory.GetAktivesDAOGeraetSimple();
                    foreach (var itm in list)
                    {
                        // Attaches each register to its parameter group so GetGroupSort has a
                        // value to sort by. The group is looked up by the active device's DP_ID
                        // and Visu_ID and the register's group id.
                        var pg = App.mDataCentral.diagnosticDB.GetParaGroup(activeGeraetDB.dAODevice.DP_ID, activeGeraetDB.Visu_ID, itm.paraObj.Gruppe_ID);
                        if (pg == null)
                        {
                            // No stored group: a placeholder is built whose Sort equals the group
                            // id and whose translation key is p_g_ plus the id padded to four
                            // digits, e.g. group 7 gives p_g_0007.
                            string GruppenID = string.Format("{0:0000}", itm.GetGruppe_ID());
                            pg = new DAOParaGroup
                            {
                                Gruppeninfo_ID = 0,
                                Gruppe_ID = itm.GetGruppe_ID(),
                                DP_ID = 1,
                                Sort = itm.GetGruppe_ID(),
                                Uebersetzungs_ID = "p_g_" + GruppenID
                            };
                        }
                        itm.paraGruppe = pg;
                    }

                    // LINQ OrderBy is stable, so sorting by GetSort and then by GetGroupSort
                    // orders by group and keeps GetSort order inside each group. Example: (group
                    // 2, sort 1), (group 1, sort 5), (group 1, sort 3) come out as group 1 sort 3,
                    // group 1 sort 5, group 2 sort 1.
                    var sortedList = list.OrderBy(Item => Item.GetSort()).OrderBy(Item => Item.GetGroupSort());

                    string savedata = "";
                    foreach (DAOParaRegister itm in sortedList)
                    {
                        // Parameter 927 is never written to the file.
                        if (itm.GetId() != 927)
                        {
                            // Multi_Enum16pos and text parameters store their text, all others
                            // their new numeric value, each pair ending in |. Example: register 12
                            // with new value 300 and text register 40 holding abc give
                            // 12:300|40:abc|.
                            if(itm.GetParaTyp() == (int)PARATYP.T_Multi_Enum16pos || itm.GetParaTyp() == (int)PARATYP.T_Text)
                            {
                                savedata += itm.GetId() + ":" + itm.GetNeuerText().ToString() + "|";
                            }
                            else
                            {
                                savedata += itm.GetId() + ":" + itm.GetNeuerWert() + "|";
                            }

                            
                        }
                    }

                    // Header lines ahead of the pair line; kunde, standort, anlage and Bezeichnung
                    // come from the active device.
                    string savedataplus = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + Environment.NewLine;
                    savedataplus = savedataplus + App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.kunde + Environment.NewLine;
                    savedataplus = savedataplus + App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.standort + Environment.NewLine;
                    savedataplus = savedataplus + App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.anlage + Environment.NewLine;
                    savedataplus = savedataplus + App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.Bezeichnung + Environment.NewLine;
                    savedataplus += savedata;

                    var folderPath = GetFolderName();
                    var filepath = await App.SaveFileExternal.CreateFolderAndTextFileAsync(folderPath, saveName, savedataplus);
                    return App.SaveFileExternal.GetRealPathFromUri(filepath);
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".SaveKPDFile", e);
            }
            return null;
        }
        /// <summary>
        /// The demo device's parameters come from the database (DemoPara): loaded when they are first needed.
        /// </summary>
        public static void LoadDemoParameter()
        {
            // Does nothing for a missing device, a device that already has parameters or a
            // non-demo connection; otherwise ParaStart begins the INI_PARAIN step with the
            // ParaDemoDaten flow.
            DAODeviceSimpleNew device = App.mDataCentral.GetActiveDAODeviceSimple();
            if (device != null && device.dAOParaRegister == null && App.mDataCentral.GetConnectTyp() == EnumConnectTyp.DEMO)
                App.mDataCentral.cC.ParaStart(PARASTATUS.INI_PARAIN, EnumFlowControl.ParaDemoDaten, "");
        }

        /// <summary>
        /// build the string of the parameters
        /// </summary>
        ///<return>build string</return>
        public string AddKPDContent()
        {
            try
            {
                int pos = App.mDataCentral.GetActualDevice();
                var list = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(pos).dAOParaRegister;
                if (list != null)
                {
                    var saveName = App.mDataCentral.GetSaveName(EnumFileType.PARAMETER);
                    var activeGeraetDB = App.mDataCentral.daoFactory.GetAktivesDAOGeraetSimple();
                    foreach (var itm in list)
                    {
                        // Group assignment as in Savekpd, so GetGroupSort has a group to read.
                        var pg = App.mDataCentral.diagnosticDB.GetParaGroup(activeGeraetDB.dAODevice.DP_ID, activeGeraetDB.Visu_ID, itm.paraObj.Gruppe_ID);
                        if (pg == null)
                        {
                            string GruppenID = string.Format("{0:0000}", itm.GetGruppe_ID());
                            pg = new DAOParaGroup
                            {
                                Gruppeninfo_ID = 0,
                                Gruppe_ID = itm.GetGruppe_ID(),
                                DP_ID = 1,
                                Sort = itm.GetGruppe_ID(),
                                Uebersetzungs_ID = "p_g_" + GruppenID
                            };
                        }
                        itm.paraGruppe = pg;
                    }

                    // Same stable two-key ordering as in Savekpd: by group sort, then by sort
                    // within a group.
                    var sortedList = list.OrderBy(Item => Item.GetSort()).OrderBy(Item => Item.GetGroupSort());

                    string savedata = "";
                    foreach (DAOParaRegister itm in sortedList)
                    {
                        if (itm.GetId() != 927)
                        {
                            if (itm.GetParaTyp() == (int)PARATYP.T_Multi_Enum16pos || itm.GetParaTyp() == (int)PARATYP.T_Text)
                            {
                                savedata += itm.GetId() + ":" + itm.GetNeuerText().ToString() + "|";
                            }
                            else
                            {
                                savedata += itm.GetId() + ":" + itm.GetNeuerWert() + "|";
                            }

                            

                        }
                    }
                    return savedata;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".AddKPDContent", e);
            }
            return null;
        }

        /// <summary>
        /// build the kpf content of the parameters of the actual device, as OpenKpf reads it:
        /// line 0 article number, line 1 article name, lines 2-8 serial number, date, kunde, standort, anlage, Bezeichnung
        /// and the column names, from line 9 one parameter a line (id, value, min, max, user level, flag, comment, text; tab separated)
        /// </summary>
        ///<return>build string</return>
        public string AddKPFContent()
        {
            try
            {
                // Loads demo parameters first, so in demo mode the register list can already be
                // set before the null check.
                LoadDemoParameter();
                int pos = App.mDataCentral.GetActualDevice();
                DAODeviceSimpleNew device = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(pos);
                if (device?.dAOParaRegister != null)
                {
                    System.Text.StringBuilder content = new System.Text.StringBuilder();
                    // First three lines: article number, article name and the serial number of the
                    // device at the current index.
                    content.Append(device.ArticleNr + "\n" + device.ArticleName + "\n" + App.mDataCentral.GetSerialNumber(pos) + "\n");
                    content.Append(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "\n" + device.dAODevice?.kunde + "\n" + device.dAODevice?.standort + "\n");
                    content.Append(device.dAODevice?.anlage + "\n" + device.dAODevice?.Bezeichnung + "\n");
                    // The column-name line is the ninth line; OpenKpf skips it and starts reading
                    // parameters at index 9.
                    content.Append("ID\tValue\tMin\tMax\tLevel\tFlag\tComment\tText\n");
                    // Registers are written in list order, unsorted unlike the kpd output; null
                    // entries and parameter 927 are skipped.
                    foreach (DAOParaRegister itm in device.dAOParaRegister)
                    {
                        if (itm != null && itm.GetId() != 927)
                        {
                            // Eight tab-separated columns in header order. The text column uses
                            // the new text and falls back to the stored text when the new one is
                            // null.
                            content.Append(itm.GetId() + "\t" + itm.GetNeuerWert() + "\t" + itm.GetMin() + "\t" + itm.GetMax() + "\t" + itm.GetBenutzerLevel() + "\t"
                                + itm.GetFlag() + "\t" + itm.GetKommentar() + "\t" + (itm.GetNeuerText() ?? itm.GetText()) + "\n");
                        }
                    }
                    // Every line, including the last, ends in \n; OpenKpf depends on this when it
                    // sizes its register array.
                    return content.ToString();
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".AddKPFContent", e);
            }
            return null;
        }

        /// <summary>
        /// Writes the given kpf text, e.g. from AddKPFContent, as a PARASTATE file in the device
        /// folder and returns its real path. Any exception returns null without being logged.
        /// </summary>
        public async Task<string> Savekpf(string content)
        {
            try
            {
                var saveName = App.mDataCentral.GetSaveName(EnumFileType.PARASTATE);
                var folderPath = GetFolderName();
                var filepath = await App.SaveFileExternal.CreateFolderAndTextFileAsync(folderPath, saveName, content);
                return App.SaveFileExternal.GetRealPathFromUri(filepath);
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Saves the report PDF in the device folder, opens it in the platform viewer and returns
        /// the saved file's real path, or null after a logged exception.
        /// </summary>
        public async Task<string> Savepdf(MemoryStream stream)
        {
            try
            {
                // Rewinds the caller's stream so the whole PDF is written.
                stream.Seek(0, SeekOrigin.Begin);
                var fileName = App.mDataCentral.GetSaveName(EnumFileType.REPORT);
                var folderPath = GetFolderName();
                var savePath = await App.SaveFileExternal.CreateFolderAndPDFFileAsync(folderPath, fileName, stream);

                // On Android the viewer opens a copy written to the app cache from the stream's
                // bytes; other platforms open the saved path directly.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    string tempPath = FileSystem.CacheDirectory;
                    // The cache copy has the report's file name, so File.Create replaces an
                    // earlier copy with the same name.
                    string tempFile = Path.Combine(tempPath, fileName);

                    // clone the stream so we don't consume the original one
                    using (var tempStream = new MemoryStream(stream.ToArray()))
                    {
                        tempStream.Position = 0;

                        // write cloned stream to cache
                        using (var output = File.Create(tempFile))
                        {
                            await tempStream.CopyToAsync(output);
                        }
                    }

                    // open PDF
                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(tempFile)
                    });
                }
                else
                {
                    // iOS/Windows
                     await Launcher.OpenAsync(new OpenFileRequest
                     {
                         File = new ReadOnlyFile(savePath)
                     });
                }

                return App.SaveFileExternal.GetRealPathFromUri(savePath);
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".Savepdf", e);
            }
            return null;
        }


        /// <summary>
        /// Logs the data from the live page.
        /// </summary>
        public void SaveLiveData(string activeLogFile, long timcounter, int timeraster, bool FilenameChanged)
        {
            try
            {
                DAODevice geraet = App.mDataCentral.GetActiveDAODeviceSimple().dAODevice;

                int c = 0;
                DiagrammValues[,] mD_Wert = new DiagrammValues[20, 20];

                // Reloads the column definitions when none are cached or the DP_ID changed since
                // the last call; they are kept in mDataCentral for the following calls.
                if ((App.mDataCentral.GetLiveDataInfos() == null) || (old_DPID != geraet.DP_ID))
                {
                    App.mDataCentral.SetLiveDataInfos(App.mDataCentral.diagnosticDB.GetLogInfoObjects(App.mDataCentral.GetActiveDAODeviceSimple().dAODevice.DP_ID, App.mDataCentral.GetActiveDAODeviceSimple().Visu_ID));
                }

                // The StatusUniversell object is read from the database once and then kept in
                // mDataCentral.
                if (App.mDataCentral.GetStatusUniversell() == null)
                {
                    App.mDataCentral.SetStatusUniversell(App.mDataCentral.diagnosticDB.GetStatusUniversellObj());
                }

                string j = "";
                old_DPID = geraet.DP_ID;
                string time;
                // Starts the line with the time of day down to tenths of a second.
                j = DateTime.Now.ToString("HH:mm:ss.F") + ";";
                bool refreshWerte = true;

                // Elapsed seconds: tick count times the raster in whole seconds. timeraster / 1000
                // is integer division, e.g. 2000 ms gives a factor of 2.
                long lapCounter = timcounter * (timeraster / 1000);
                // The branch is chosen by tick count, but lapCounter is what gets formatted. With
                // a 1000 ms raster: 4000 ticks give hh 1, mm (4000 - 3600) / 60 = 6, ss 40, i.e.
                // 1h6m40s; 700 ticks give 11m40s; 30 ticks give 30s.
                if (timcounter > 3600)
                {
                    long hh = lapCounter / 3600;
                    long mm = (lapCounter - hh * (3600)) / 60;
                    long ss = lapCounter - (hh * (3600) + mm * (60));
                    time = hh.ToString() + "h" + mm.ToString() + "m" + ss.ToString() + "s";
                }
                else if (timcounter > 600)
                {
                    time = (lapCounter / 60).ToString() + "m" + ((lapCounter % 60)).ToString() + "s";
                }
                else
                {
                    time = lapCounter.ToString() + "s";
                }
                foreach (LogInfo logInfo in App.mDataCentral.GetLiveDataInfos())
                {
                    // Each LogInfo adds one value taken from the current device's telegram data,
                    // followed by a semicolon, in the cached column order.
                    double wert = App.mDataCentral.GetIDTelegrammPart(App.mDataCentral.GetActualDevice(), logInfo);
                    j = j + wert + ";";
                    // Only positions 1 to 19 feed the chart; PositionInListe is 1-based, so the
                    // series index is PositionInListe - 1.
                    if (logInfo.PositionInListe < 20)
                    {
                        if (refreshWerte)
                        {
                            // Each value goes into its chart series, labeled with the elapsed-time
                            // string built above.
                            DiagrammValues newDiagValue = new DiagrammValues(time, wert);
                            App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(
                                    App.mDataCentral.GetActualDevice()).liveData.werte
                                    .ElementAt(logInfo.PositionInListe - 1).Add(newDiagValue);
                            c = -1;
                        }
                        else
                        {
                            mD_Wert[c, logInfo.PositionInListe - 1] = new DiagrammValues(time, wert);
                        }
                    }
                }

                if ((++c) > 19)
                {
                    for (int count = 0; count < 20; count++)
                    {
                        foreach (LogInfo logInfo in App.mDataCentral.GetLiveDataInfos())
                        {
                            if (logInfo.PositionInListe < 20)
                            {
                                App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(
                                    App.mDataCentral.GetActualDevice()).liveData.werte
                                    .ElementAt(logInfo.PositionInListe - 1).Add(mD_Wert[count, logInfo.PositionInListe - 1]);
                            }
                        }
                    }
                    c = 0;
                }
                // Ends the data line with a Windows line break.
                j += "\r\n";
                LineCounter++;
                // The new file name, used only when the file changes during this call.
                var activeLogFileTemp = App.mDataCentral.GetSaveName(EnumFileType.LOGGING);
                string savedata = logString;
                // A file change first hands the lines buffered so far to the old activeLogFile,
                // then switches the local name. LineCounter is reset after this call's increment,
                // so the first write to the new file carries 17 lines: this one plus 16 more.
                if (FilenameChanged)
                {
                    savedata = logString;
                    logString = "";
                    LineCounter = 0;
                    var saveLogFolderPath = GetFolderName();
                    App.SaveFileExternal.CreateFolderAndTextFileAsync(saveLogFolderPath, activeLogFile, savedata);
                    activeLogFile = activeLogFileTemp;
                }
                // Appended after the possible flush above, so this line belongs to the new file.
                logString += j;
                if (!App.SaveFileExternal.FileExists(GetFolderName(), activeLogFile))
                {
                    // Header row: "Zeit[s]", then each column's translated name with its unit in
                    // brackets when Einheit_ID is not 0; every field is quoted and followed by a
                    // semicolon.
                    j = "\"Zeit[s]\";";
                    foreach (LogInfo logInfo in App.mDataCentral.GetLiveDataInfos())
                    {
                        j = j + "\"" + App.mDataCentral.GetLocalizedString(logInfo.Uebersetzungs_ID);
                        if (logInfo.Einheit_ID != 0)
                            j = j + "[" + App.mDataCentral.IdUnitToUnitText(logInfo.Einheit_ID, App.mDataCentral.GetActualDevice()) + "]";
                        j += "\";";
                    }
                    j += "\r\n";
                    var saveLogFolderPath = GetFolderName();
                    App.SaveFileExternal.CreateFolderAndTextFileAsync(saveLogFolderPath, activeLogFile, j);
                }
                // Writes the buffer once more than 15 lines are pending, i.e. every 16th call in
                // steady state, then clears it and the counter.
                if (LineCounter > 15)
                {
                    savedata = logString;
                    logString = "";
                    LineCounter = 0;
                    var saveLogFolderPath = GetFolderName();
                    App.SaveFileExternal.CreateFolderAndTextFileAsync(saveLogFolderPath, activeLogFile, savedata);
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".SaveLiveData", e);
            }
        }

        /// <summary>
        /// Writes the lines of the live log that are not yet in the file (the log is written in blocks of 16 lines), when recording stops.
        /// </summary>
        public async Task SaveLiveDataRest(string activeLogFile)
        {
            try
            {
                // Takes and clears the buffer and counter before writing, so a later SaveLiveData
                // starts a new block; nothing is written when the buffer is empty.
                string savedata = logString;
                logString = "";
                LineCounter = 0;
                if (savedata.Length > 0)
                    await App.SaveFileExternal.CreateFolderAndTextFileAsync(GetFolderName(), activeLogFile, savedata);
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".SaveLiveDataRest", e);
            }
        }

        /// <summary>
        /// Returns SaveFileExternal's answer to the Android write permission request; on any other
        /// platform, or after a logged exception, it returns null.
        /// </summary>
        public async Task<string> GetWritePermission_Android()
        {
            try
            {
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                        return await App.SaveFileExternal.GetWritePermission_Android();
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(".GetWritePermission_Android", e);
            }
            return null;
        }

        /// <summary>
        /// Asks SaveFileExternal to rename oldDir to the current device's folder name from
        /// GetFolderName; returns false after a logged exception.
        /// </summary>
        public bool ChangeFolderName(string oldDir)
        {
            try
            {
                return App.SaveFileExternal.ChangeFolderName(oldDir, GetFolderName());
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(".ChangeFolderName", e);
            }
            return false;
        }

        /// <summary>
        /// Copies Diagnose.log through SaveFileExternal and returns its real path. An empty result
        /// or an exception gives null; the exception is not logged.
        /// </summary>
        public async Task<string> SaveDiagnoseLog()
        {
            try
            {
                var retVal = await App.SaveFileExternal.CopySystemFile("Diagnose.log");
                if (!string.IsNullOrEmpty(retVal))
                    return App.SaveFileExternal.GetRealPathFromUri(retVal);
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// Same as SaveDiagnoseLog, for Data.log.
        /// </summary>
        public async Task<string> SaveDataLog()
        {
            try
            {
                var retVal = await App.SaveFileExternal.CopySystemFile("Data.log");
                if (!string.IsNullOrEmpty(retVal))
                    return App.SaveFileExternal.GetRealPathFromUri(retVal);
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// async void, so callers cannot await it; exceptions are caught and logged here. On iOS
        /// only the part after the last / is copied, e.g. a/b/report.pdf gives report.pdf; other
        /// platforms copy the full path.
        /// </summary>
        public async void AddToClipboard(string savePath)
        {
            try
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    var endPath = savePath.Split("/");
                    await Clipboard.Default.SetTextAsync(endPath[endPath.Length - 1]);
                    return;
                }
                await Clipboard.Default.SetTextAsync(savePath);
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".AddToClipboard", e);
            }
        }

        /// <summary>
        /// Picks a .kdd file and loads it. Readkdd is async void and not awaited, so this task
        /// completes before the data is loaded, and its errors are logged there instead of reaching
        /// the caller.
        /// </summary>
        public async Task OpenKdd()
        {
            var result = await OpenFile("", ".kdd");
            if (result != null)
            {
                Readkdd(result);
            }
        }
        /// <summary>
        /// Reads an gat 1/0 kdd file and loads the data into memory.
        /// </summary>
        /// <param name="file">File.</param>
        private async void Readkdd(FileResult file)
        {
            try
            {
                // The whole file is copied into memory, then split into ASCII lines.
                using (FileStream fs = File.OpenRead(file.FullPath))
                {
                    MemoryStream stream = new MemoryStream();
                    fs.CopyTo(stream);
                    stream.Position = 0;

                    if (stream != null && stream.Length > 0)
                    {
                        string filename = file.FileName;

                        List<string> listLines = new List<string>();
                        using (StreamReader sR = new StreamReader(stream, System.Text.Encoding.ASCII))
                        {
                            string line;
                            while ((line = sR.ReadLine()) != null)
                            {
                                listLines.Add(line);
                            }
                        }
                        // Dates are parsed with en-US rules, month first.
                        var culture = new System.Globalization.CultureInfo("en-US");

                        DateTime date = Convert.ToDateTime(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss"), culture);
                        try
                        {
                            // The file date comes from the first line; if that fails, from the
                            // file name through ParseFilename; if both fail it keeps its initial
                            // value.
                            date = Convert.ToDateTime(listLines[0], culture);
                        }
                        catch (Exception e)
                        {
                            try
                            {
                                date = XamarinDatalayerPCL.Misc.Helpers.ParseFilename(filename);
                            }
                            catch (Exception ex)
                            {
                            }
                        }

                        var bytes = System.Text.Encoding.UTF8.GetBytes(listLines[listLines.Count - 1]);//Zeile 2 wird nur bei den neuen Geräten verwendet
                        stream = new MemoryStream(bytes);

                        // Both times are cut to whole seconds through the same format before
                        // subtracting. Offset is the file's age in whole minutes, e.g. a file
                        // dated 10:00 read at 12:30 the same day gives 150.
                        DateTime date2 = Convert.ToDateTime(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), culture);
                        date = Convert.ToDateTime(date.ToString("MM/dd/yyyy HH:mm:ss"), culture);

                        TimeSpan offset = date2 - date;
                        App.mDataCentral.Offset = (int)offset.TotalMinutes;

                        // With data present the app is reset and switched to demo mode: Init,
                        // DEMO, Wait page, all popups closed, then the page below Wait is removed
                        // so going back skips it, and only then is the event data set.
                        if (stream.Length > 0)
                        {
                            App.mDataCentral.Init();
                            App.mDataCentral.SetConnectTyp(EnumConnectTyp.DEMO);
                            await App.Navigation.PushAsync(new Pages.Wait());

                            // PopAllAsync is repeated until the popup stack is empty.
                            while (MopupService.Instance.PopupStack.Count != 0)
                            {
                                await MopupService.Instance.PopAllAsync(true);
                            }
                            App.Navigation.RemovePage(App.Navigation.NavigationStack[App.Navigation.NavigationStack.Count - 2]);
                            App.mDataCentral.SetkddData(stream);
                            App.mDataCentral.SetDAODeviceSimpleDemo(App.mDataCentral.GetActualDevice());
                            App.mDataCentral.GetActiveDAODeviceSimple().LapCounter = 10; //default value if nothing is selcted
                        }
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".Readkdd", e);
            }
        }
        /// <summary>
        /// Reads an gat 1/0 kpd file and loads the data into memory.
        /// </summary>
        public async Task OpenKpd()
        {
            try
            {
                // Returns without a message when the picker is cancelled or the name check fails,
                // or when the last line is blank.
                FileResult result = await OpenFile("", ".kpd");
                if (result == null) return;

                // read last line
                string para = await ReadLastLineAsync(result.FullPath).ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(para))
                    return;

                // An empty dictionary, i.e. no usable id:value pair, is reported to the user
                // instead of published.
                var dict = ParseKpdToDictionary(para);

                if(dict.Count == 0)
                {
                    await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_Error"),
                                               App.mDataCentral.GetLocalizedString("b_CanNotLoadKPDPara"),
                                               App.mDataCentral.GetLocalizedString("b_OK"));
                    return;
                }
                // Publish the parsed data to the global event bus
                INTspector5MAUI.Services.ParameterImportBus.Publish(dict, result.FullPath);
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenKpd", e);
            }
        }

        /// <summary>
        /// Reads the file line by line with ASCII decoding and keeps only the last line; an empty
        /// file gives an empty string, never null.
        /// </summary>
        private async Task<string> ReadLastLineAsync(string fullPath)
        {
            using var fs = File.OpenRead(fullPath);
            using var sr = new StreamReader(fs, System.Text.Encoding.ASCII);

            string last = null;
            while (!sr.EndOfStream)
            {
                last = await sr.ReadLineAsync().ConfigureAwait(false);
            }
            return last ?? string.Empty;
        }

        /// <summary>
        /// Turns an id:value| line into a dictionary. The value is everything after the first
        /// colon, a chunk whose id is not an integer is dropped, and a repeated id keeps its last
        /// value. Example: 12:300|7:a:b|x:1| gives 12 to "300" and 7 to "a:b".
        /// </summary>
        private Dictionary<int, string> ParseKpdToDictionary(string para)
        {
            var dict = new Dictionary<int, string>();
            foreach (var chunk in para.Split(new[] { "|" }, StringSplitOptions.None))
            {
                // Blank chunks and chunks of at most two characters are skipped, so 5: with an
                // empty value is dropped while 5:1 is kept.
                if (string.IsNullOrWhiteSpace(chunk) || chunk.Length <= 2) continue;

                var parts = chunk.Split(new[] { ":" }, 2, StringSplitOptions.None);
                if (parts.Length >= 2 && int.TryParse(parts[0], out var id))
                {
                    string value = parts[1] ?? "";
                    // keep pairs without non-value checks:
                    dict[id] = value;
                }
            }
            return dict;
        }

        /// <summary>
        /// Shows a warning about writing parameter data first; picking and sending the kpd follow
        /// only when PopUpInfobox returns true. Readkpd is async void and not awaited.
        /// </summary>
        public async Task OpenKpdRoot()
        {
            try
            {
                if (await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_WriteParameterData"),
                               App.mDataCentral.GetLocalizedString("b_OnlyAvailableUSB") + "\n" + App.mDataCentral.GetLocalizedString("b_ParaInfo")
                               + "\n" + App.mDataCentral.GetLocalizedString("b_KPDPW"), App.mDataCentral.GetLocalizedString("b_Cancel"),
                               App.mDataCentral.GetLocalizedString("b_Continue")) == true)
                {
                    var result = await OpenFile("", ".kpd");
                    if (result != null)
                    {
                        Readkpd(result);
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenKpdRoot", e);
            }
        }

        /// <summary>
        /// Writes a kpd file to the connected device from the menu page. Once the file is in memory
        /// and SetGatewayAsync(true) succeeds, devices with a ReadLivePara or ModbusReadLivePara
        /// extension first get up to three live read requests. The parameters are sent only when
        /// cC.PASSWORT is 0 and the password read is not cancelled; otherwise the user sees the kpd
        /// password message. All popups are closed at the end.
        /// </summary>
        public async Task OpenKpdMenuPage()
        {
            try
            {
                FileResult result = await OpenFile("", ".kpd");
                if (result != null)
                {
                    using (FileStream fs = File.OpenRead(result.FullPath))
                    {
                        MemoryStream stream = new MemoryStream();
                        fs.CopyTo(stream);
                        stream.Position = 0;

                        // Nothing is read or sent when the gateway cannot be set.
                        if (stream != null && await App.Comm.SetGatewayAsync(true))
                        {
                            if (App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen != null)
                                if (App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.ReadLivePara) || App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.ModbusReadLivePara))
                                {
                                    App.mDataCentral.cC.SetFlowControl(EnumFlowControl.READLIVEPASSWORT);
                                    // Up to three attempts 1 s apart; each ReadLiveParameter call
                                    // clears PASSWORT and PWResponse, and the loop stops early
                                    // once cC.PWResponse is set.
                                    for (int i = 0; i < 3; i++)
                                    {
                                        ReadLiveParameter(927);
                                        await Task.Delay(1000);
                                        if (App.mDataCentral.cC.PWResponse)
                                            break;
                                    }
                                }
                            if (App.mDataCentral.cC.PASSWORT == 0)
                            {
                                // The password read runs as a ParaStart step. The method pushes
                                // the Wait page and polls the flow state once a second until it
                                // moves away from READPASSWORT, with no time limit of its own.
                                App.mDataCentral.cC.SetFlowControl(EnumFlowControl.READPASSWORT);
                                App.mDataCentral.cC.ParaStart(PARASTATUS.AWAITTHEREADPASSWORT, EnumFlowControl.READPASSWORT, "");
                                await App.Navigation.PushAsync(new Pages.Wait());
                                App.mDataCentral.cC.SetFlowControl(EnumFlowControl.READPASSWORT);
                                while (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.READPASSWORT) //IF Parameterpassword reading TIMEOUT 
                                {
                                    await Task.Delay(1000);
                                }
                                if (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.READPASSWORTCANCELED)//dont continue writing with old/wrong password
                                {
                                    await App.Navigation.PopAsync();
                                    return;
                                }
                                List<string> listLines = new List<string>();
                                using (StreamReader sR = new StreamReader(stream, System.Text.Encoding.ASCII))
                                {
                                    string line;
                                    while ((line = sR.ReadLine()) != null)
                                    {
                                        listLines.Add(line);
                                    }
                                }
                                // As in Readkpd, only the last line, holding the id:value| pairs,
                                // is sent.
                                var bytes = System.Text.Encoding.UTF8.GetBytes(listLines[listLines.Count - 1]);//Zeile 2 wird nur bei den neuen Geräten verwendet
                                stream = new MemoryStream(bytes);
                                if (stream != null && stream.Length > 0)
                                {
                                    await SendKpd(stream);
                                }
                            }
                            else
                            {
                                await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_Parameterisation"),
                                    App.mDataCentral.GetLocalizedString("b_FailedKPDPW"), App.mDataCentral.GetLocalizedString("b_OK"));
                            }
                            // Closes every popup left open, repeating PopAllAsync until the stack
                            // is empty.
                            while (MopupService.Instance.PopupStack.Count != 0)
                            {
                                await MopupService.Instance.PopAllAsync(true);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenKpdMenuPage", e);
            }
        }
        /// <summary>
        /// Reads an gat 2 kpd file and loads the data into memory.
        /// </summary>
        /// <param name="file">File.</param>
        private async void Readkpd(FileResult file)
        {
            try
            {
                using (FileStream fs = File.OpenRead(file.FullPath))
                {
                    MemoryStream stream = new MemoryStream();
                    fs.CopyTo(stream);
                    stream.Position = 0;

                    if (stream != null)
                    {
                        // Nothing is read or sent unless SetGatewayAsync(true) succeeds; Init then
                        // resets the data before the password read.
                        if (await App.Comm.SetGatewayAsync(true))
                        {
                            App.mDataCentral.Init();

                            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.READPASSWORT);
                            App.mDataCentral.cC.ParaStart(PARASTATUS.AWAITTHEREADPASSWORT, EnumFlowControl.READPASSWORT, "");
                            await App.Navigation.PushAsync(new Pages.Wait());
                            // The flow state is set again after ParaStart and the page push; the
                            // loop below waits until it changes to any other state.
                            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.READPASSWORT);
                            while (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.READPASSWORT) //Wenn Parameterpassword lesen TIMEOUT 
                            {
                                await Task.Delay(1000);
                            }
                            if (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.READPASSWORTCANCELED)//weiterschreiben mit altem/falschem password wird abgebrochen
                            {
                                await App.Navigation.PopAsync();
                                return;
                            }
                            List<string> listLines = new List<string>();
                            using (StreamReader sR = new StreamReader(stream, System.Text.Encoding.ASCII))
                            {
                                string line;
                                while ((line = sR.ReadLine()) != null)
                                {
                                    listLines.Add(line);
                                }
                            }
                            // Only the last line, holding the id:value| pairs, goes on to SendKpd.
                            var bytes = System.Text.Encoding.UTF8.GetBytes(listLines[listLines.Count - 1]);//Zeile 2 wird nur bei den neuen Geräten verwendet
                            stream = new MemoryStream(bytes);
                            if (stream != null && stream.Length > 0)
                            {
                                await SendKpd(stream);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".Readkpd", e);
            }
        }
        /// <summary>
        /// Sends the kpd parameters to the device.
        /// </summary>
        /// <param name="ms">Ms.</param>
        private async Task<bool> SendKpd(MemoryStream ms)
        {
            try
            {
                ms.Position = 0;
                using (var reader = new StreamReader(ms))
                {
                    String para = await reader.ReadToEndAsync();
                    var array = para.Split('|');
                    List<DAOParaRegister> kpDList = new List<DAOParaRegister>();
                    foreach (var item in array)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            var subitem = item.Split(':');
                            DAOParaRegister param = new DAOParaRegister();
                            param.paraObj.Parameter_ID = Convert.ToInt32(subitem[0]);
                            // The parameter definition is looked up by id and replaces the object
                            // that held the id; its data type decides how the value is read.
                            param.paraObj = App.mDataCentral.diagnosticDB.GetPara(param.paraObj.Parameter_ID);

                            // Multi_Enum16pos and text parameters keep the value as text, others
                            // must be an integer. Example: 40:abc for a text parameter sets Text
                            // to abc; 12:300 for a numeric one sets Wert to 300.
                            if (param.paraObj.Datentypen_ID == (int)PARATYP.T_Multi_Enum16pos || param.paraObj.Datentypen_ID == (int)PARATYP.T_Text)
                            {
                                param.Text = subitem[1];
                            }
                            else
                            {
                                param.Wert = Convert.ToInt32(subitem[1]);
                            }
                            kpDList.Add(param);
                        }
                    }
                    await App.Navigation.PushAsync(new Pages.ParameterTransfer(kpDList, ParaTransferTyp.TransferKPD));
                    // Yields once after the page push before reporting success.
                    await Task.Yield();
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".SendKpd", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a live read request for one parameter, outside demo mode only. PASSWORT and
        /// PWResponse are cleared first, so the caller sees only a response to this request. The
        /// telegram is KENNUNG, the READLIVEPARA code as two hex digits, the id as four hex digits
        /// (e.g. 300 becomes 012C) and 0000, completed by CompleteSendString. sendDataAsync is not
        /// awaited.
        /// </summary>
        private void ReadLiveParameter(int parameter)
        {
            try
            {
                if (App.mDataCentral.GetConnectTyp() != EnumConnectTyp.DEMO)
                {
                    App.mDataCentral.cC.PASSWORT = 0;
                    App.mDataCentral.cC.PWResponse = false;
                    string data = null;
                    data = App.mDataCentral.cC.KENNUNG + string.Format("{0:X2}", (int)READWRITE.READLIVEPARA);
                    data = data + string.Format("{0:X4}", parameter) + "0000";
                    data = App.mDataCentral.cC.CompleteSendString(data);
                    DataCentral.comm.sendDataAsync(data);
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".ReadLiveParameter", e);
            }
        }

        /// <summary>
        /// Picks a CSV whose name starts with LOG_, copies it into memory and awaits onPicked with
        /// the name and the rewound stream; with a null callback the file is read but not used.
        /// </summary>
        public async Task OpenLive(INTspector5MAUI.ViewModels.PickedFileHandler onPicked)
        {
            try
            {
                var result = await OpenFile("LOG_", ".csv");
                if (result != null)
                {
                    using (FileStream fs = File.OpenRead(result.FullPath))
                    {
                        MemoryStream stream = new MemoryStream();
                        fs.CopyTo(stream);
                        stream.Position = 0;
                        if (onPicked != null)
                        {
                            var data = new PickedFileData(result.FileName, stream);
                            await onPicked(data);
                        };
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenLive", e);
            }
        }
        /// <summary>
        /// Picks a CSV whose name starts with IM_, stores it in mDataCentral, removes the top two
        /// pages of the navigation stack one at a time and closes all popups.
        /// </summary>
        public async Task OpenINTspection()
        {
            try
            {
                var result = await OpenFile("IM_", ".csv");
                if (result != null)
                {
                    using (FileStream fs = File.OpenRead(result.FullPath))
                    {
                        MemoryStream stream = new MemoryStream();
                        fs.CopyTo(stream);
                        stream.Position = 0;
                        App.mDataCentral.SetINTspectionMemoryStream(stream);
                        App.Navigation.RemovePage(App.Navigation.NavigationStack[App.Navigation.NavigationStack.Count - 1]);
                        App.Navigation.RemovePage(App.Navigation.NavigationStack[App.Navigation.NavigationStack.Count - 1]);
                        while (MopupService.Instance.PopupStack.Count != 0)
                        {
                            await MopupService.Instance.PopAllAsync(true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenINTspection", e);
            }
        }
        /// <summary>
        /// Replaces the local database with a picked .kdb file. Only a file named exactly
        /// diagnose.kdb, matched case-sensitively, is accepted; any other name gets the
        /// wrong-database message. The SQL connection is closed before copying and set back to
        /// App.SQLConnectionService both after success and after a failed open.
        /// </summary>
        public async Task OpenDatabase()
        {
            try
            {
                App.DeleteFile();
                var result = await OpenFile("", ".kdb");
                if (result != null)
                {
                    if (result.FileName == "diagnose.kdb") //Check correct db file
                    {
                        App.mDataCentral.CloseISQLConnectionImpl();
                        var filepath = result.FullPath;
                        string localFolder = App.fh.RENTADEX_Datasheetpath();
                        FileStream fs = null;
                        try
                        {
                            // Opened on its own so that a failure can show b_DatabaseNotLoaded and
                            // restore the connection before returning.
                            fs = File.OpenRead(result.FullPath);
                        }
                        catch (Exception e)
                        {
                            await PopupHelper.PopUpInfobox("", App.mDataCentral.GetLocalizedString("b_DatabaseNotLoaded"), App.mDataCentral.GetLocalizedString("b_OK"));
                            App.mDataCentral.SetISQLConnectionImpl(App.SQLConnectionService);
                            return;
                        }
                        MemoryStream stream = new MemoryStream();

                        fs.CopyTo(stream);
                        stream.Position = 0;
                        fs?.Dispose();

                        // The file goes into the folder from RENTADEX_Datasheetpath under its own
                        // name; the popup shows that path followed by a translated note.
                        App.fh.RENTADEX_Write(localFolder, "", result.FileName, stream);
                        string savepath = localFolder + "/" + result.FileName;
                        savepath = savepath + " " + App.mDataCentral.GetLocalizedString("b_LocalFolder");
                        // Android and iOS wait 100 ms before the popup, as OpenFile does after the
                        // picker closes.
                        if ((DeviceInfo.Platform == DevicePlatform.Android) || (DeviceInfo.Platform == DevicePlatform.iOS))
                        {
                            await Task.Delay(100);
                        }
                        await PopupHelper.PopUpInfobox("", savepath, App.mDataCentral.GetLocalizedString("b_OK"));
                        App.mDataCentral.SetISQLConnectionImpl(App.SQLConnectionService);
                    }

                    else
                    {
                        if ((DeviceInfo.Platform == DevicePlatform.Android) || (DeviceInfo.Platform == DevicePlatform.iOS))
                        {
                            await Task.Delay(100);
                        }
                        await PopupHelper.PopUpInfobox("", App.mDataCentral.GetLocalizedString("b_WrongDatabase"), App.mDataCentral.GetLocalizedString("b_OK"));
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenDatabase", e);
            }
        }

        /// <summary>
        /// Loads a kpf file in AddKPFContent's layout into the current device's register array and
        /// returns the file path, or an empty string when cancelled, empty or after a logged
        /// exception. With no device in mDataCentral a new one is added with ID 1 and made current,
        /// then set up as a TYPE_1_USB device from the article number read from the file.
        /// </summary>
        public async Task<String> OpenKpf()
        {
            string ret = "";
            try
            {
                var result = await OpenFile("", ".kpf");

                if (result != null)
                {
                    using (FileStream fs = File.OpenRead(result.FullPath))
                    {
                        MemoryStream stream = new MemoryStream();
                        fs.CopyTo(stream);
                        stream.Position = 0;

                        if (stream != null && stream.Length > 0)
                        {
                            stream.Position = 0;
                            string content = await new StreamReader(stream).ReadToEndAsync();

                            int deviceIndex = App.mDataCentral.GetActualDevice();
                            bool neuesGeraet = App.mDataCentral.GetNumberDevices() == 0;
                            if (neuesGeraet)
                            {
                                deviceIndex = App.mDataCentral.AddNewDeviceSimpleWithID(1);
                                App.mDataCentral.SetAktuellesGeraet(deviceIndex);
                            }

                            string[] arr = content.Split(new[] { "\n" }, StringSplitOptions.None);

                            // Array size is the piece count minus 10: nine header lines plus the
                            // empty string after the final \n. Example: three parameter lines give
                            // 13 pieces and an array of 3.
                            App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex).dAOParaRegister = new DAOParaRegister[arr.Count() - 10];
                            int j = 0;
                            foreach (var item in arr)
                            {
                                // The first two lines set the article number and article name.
                                if (j == 0)
                                {
                                    App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex).ArticleNr = item;
                                }
                                if (j == 1)
                                {
                                    App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex).ArticleName = item;
                                }

                                // The lines at index 2 to 8 are not read. From index 9 on, each
                                // line longer than two characters fills slot j - 9.
                                if (item.Length > 2 && j > 8)
                                {
                                    var subitem = item.Split(new[] { "\t" }, StringSplitOptions.None);
                                    DAOParaRegister para = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex).dAOParaRegister[j - 9];
                                    // A new register is built from the id and the diagnostic
                                    // database; current and new value both get the file value, so
                                    // they start equal.
                                    para = new DAOParaRegister(int.Parse(subitem[0]), App.mDataCentral.diagnosticDB);
                                    para.SetId(int.Parse(subitem[0]));
                                    para.SetNeuerWert(int.Parse(subitem[1]));
                                    para.SetWert(int.Parse(subitem[1]));
                                    para.SetMin(int.Parse(subitem[2]));
                                    para.SetMax(int.Parse(subitem[3]));
                                    para.SetBenutzerLevel(int.Parse(subitem[4]));
                                    // Flag keeps only its first character; comment and text are
                                    // set only when present, and the text column may be missing
                                    // altogether.
                                    if (subitem[5] != "")
                                        para.SetFlag(subitem[5][0]);
                                    if (subitem[6] != "")
                                        para.SetKommentar(subitem[6]);
                                    if (subitem.Length > 7 && subitem[7] != "")
                                        para.SetText(subitem[7]);
                                    App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(deviceIndex).dAOParaRegister[j - 9] = para;
                                }
                                j++;
                            }
                            if (neuesGeraet)
                            {
                                // das neue Gerät wird aus der Artikelnummer der Datei aufgebaut wie ein Gerätetyp der Geräteauswahl
                                App.mDataCentral.SetConnectTyp(EnumConnectTyp.TYPE_1_USB);
                                App.mDataCentral.SetDAODeviceSimpleDeviceSelection(deviceIndex);
                            }
                            ret = result.FullPath;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OpenKpf", e);
            }
            return ret;
        }

        /// <summary>
        /// Starts the PYF read and waits 2.5 s. Over BLE or Bluetooth it keeps waiting in 1 s steps
        /// while dAOPYF.Info.Lesevorgang is true; other connection types do not poll. Over BLE the
        /// device info read is then triggered three times, 500 ms apart. Returns true when done and
        /// false after a logged exception; Savekdd bounds the whole call with its timeout.
        /// </summary>
        public async Task<bool> RefreshEventMemory()
        {
            try
            {
                // IsPYFButtonActive stays set for the duration and is cleared before returning
                // true.
                App.mDataCentral.cC.IsPYFButtonActive = true;
                App.mDataCentral.cC.SetFlowControl(EnumFlowControl.PYFAB);
                App.mDataCentral.cC.PYFStart();
                if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.BLE)
                {
                    await Task.Delay(2500);
                }
                else
                {
                    await Task.Delay(2500);
                }
                while (App.mDataCentral.cC.dAOPYF.Info.Lesevorgang && ((App.mDataCentral.GetConnectTyp() == EnumConnectTyp.BLE) || (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.BLUETOOTH)))
                {
                    await Task.Delay(1000);
                }
                if (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.BLE)
                {
                    App.mDataCentral.cC.ActivateDP(DPSTATUS.READGERATEINFO, EnumFlowControl.APPSTART);
                    await Task.Delay(500);
                    App.mDataCentral.cC.ActivateDP(DPSTATUS.READGERATEINFO, EnumFlowControl.APPSTART);
                    await Task.Delay(500);
                    App.mDataCentral.cC.ActivateDP(DPSTATUS.READGERATEINFO, EnumFlowControl.APPSTART);
                }

                App.mDataCentral.cC.IsPYFButtonActive = false;
                return true;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".RefreshEventMemory", e);
            }
            return false;
        }

        /// <summary>
        /// Returns the real path of the current device's folder through SaveFileExternal, or null
        /// after a logged exception. The Android permission request is started but not awaited.
        /// </summary>
        public async Task<string> GetDevicePath()
        {
            try
            {
                _ = GetWritePermission_Android();
                var saveLogFolderPath = GetFolderName();
                var docuPath = await App.SaveFileExternal.GetDevicePath(saveLogFolderPath);
                var fh = new FileExternalHelper();
                docuPath = App.SaveFileExternal.GetRealPathFromUri(docuPath);
                return docuPath;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".GetDevicePath", e);
            }
            return null;
        }


        /// <summary>
        /// returns folder name for actual device
        /// </summary>
        private string GetFolderName()
        {
            try
            {
                // Joins the character at index 3 and the three characters from index 5 of the
                // article number, then the serial number, kunde, standort, anlage and Bezeichnung,
                // with underscores. Example: article ABC1D234EF, serial 5678 and fields K, S, A, B
                // give 1234_5678_K_S_A_B. An article number shorter than eight characters makes
                // Substring throw, and the method returns null.
                int deviceIndex = App.mDataCentral.GetActualDevice();
                String folderName = App.mDataCentral.GetArticelNr(deviceIndex).Substring(3, 1) + App.mDataCentral.GetArticelNr(deviceIndex).Substring(5, 3) + "_"
                                            + App.mDataCentral.GetSerialNumber(deviceIndex).ToString();
                DAODevice device = App.mDataCentral.GetDAOGeraetSimpleAtIndex(deviceIndex).dAODevice;
                folderName = folderName + "_" + device.kunde + "_" + device.standort + "_" + device.anlage + "_" + device.Bezeichnung;
                return folderName;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".GetFolderName", e);
            }
            return null;
        }

        /// <summary>
        /// Shows the file picker and returns the chosen file only if its name starts with start and
        /// ends with extension, both ignoring case; an empty start accepts any name. Returns null
        /// for an empty extension, a cancelled pick, a failed check (after a message) or any
        /// exception, which is not logged.
        /// </summary>
        private async Task<FileResult> OpenFile(string start, string extension)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(extension))
                    return null;

                // Adds the leading dot, so kpd and .kpd behave the same.
                extension = extension.StartsWith(".") ? extension : "." + extension;
                
                // Only WinUI filters by extension; iOS offers any data file and Android any type,
                // so on those platforms the name check below is the only filter.
                FilePickerFileType fileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                {
                    { DevicePlatform.WinUI, new[] { extension } },
                    { DevicePlatform.iOS, new[] { "public.data" } },
                    { DevicePlatform.Android, new[] { "*/*" } }
                });


                var pickOptions = new PickOptions
                {
                    FileTypes = fileType
                };

                var result = await FilePicker.Default.PickAsync(pickOptions);


                if (result == null)
                    return null;

                // 1) Prefix / extension validation
                if (!result.FileName.StartsWith(start, StringComparison.OrdinalIgnoreCase) ||
                    !result.FileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                {
                    // Android and iOS wait 100 ms after the picker closes before showing a
                    // message.
                    if ((DeviceInfo.Platform == DevicePlatform.Android) || (DeviceInfo.Platform == DevicePlatform.iOS))
                    {
                        await Task.Delay(100);
                    }

                    switch (extension)
                    {
                        case ".kdb":
                            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_WrongFileFormatKdb"), " ", App.mDataCentral.GetLocalizedString("b_OK"));
                            break;

                        // For .csv the message tells whether the extension or the prefix was
                        // wrong; e.g. LOG.csv picked where LOG_ is expected reports the missing
                        // prefix.
                        case ".csv":
                            if (!result.FileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                            {
                                await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_WrongFileFormat") + " " + extension, " ", App.mDataCentral.GetLocalizedString("b_OK"));
                            }
                            else
                            {
                                await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_WrongFileFormatCsv") + " " + start, " ", App.mDataCentral.GetLocalizedString("b_OK"));
                            }
                            break;

                        // The message names the expected extension.
                        default: // .kpf oder .kpd
                            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_WrongFileFormat") + " " + extension, " ", App.mDataCentral.GetLocalizedString("b_OK"));
                            break;
                    }

                    return null;
                }

                return result;
            }
            catch (Exception e)
            {
                return null;
            }

        }
    }
}
