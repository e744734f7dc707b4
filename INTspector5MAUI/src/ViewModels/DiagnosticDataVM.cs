/*
 * Drives the tabbed diagnostic screen for the active device. The constructor wires the UI commands
 * and then builds the tab list from the device's page at index 1, with that overview page
 * preselected and cached. Every tab switch goes through ShowTabAsync, which reuses a cached view
 * and module view model keyed by page id, or builds the module view model on a background thread.
 * Live-data recording is a toggle that starts a dispatcher timer; each tick appends to a log file
 * whose name is stored on the device object. Help ids per page, the data-management button state
 * and DisposeModuleCaches all read the same page-id-keyed caches.
 */
using INTspector5MAUI.Converters;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.TemplateSelectors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Mopups.Pages;
using Mopups.Services;
using Syncfusion.Maui.Charts;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{    /// <summary>
     /// ViewModel driving the INTspector diagnostic tabs and module pages.
     /// Responsible for building tab structures from the active device, loading tab content,
     /// resolving help texts, and wiring commands for module refresh, logging, and live data handling.
     /// </summary>
    public class DiagnosticDataVM : BaseVM, IAppThemeChanged
    {
        /// <summary>
        /// Prefix for every error-log entry written by this class; the member name is appended
        /// after a dot.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.ViewModels.DiagnosticDataVM";

        /// <summary>
        /// Written only through the private SelectedTab setter, which SetSelected calls, so the tab
        /// flags and this field change together.
        /// </summary>
        private DiagnosticTab _selectedTab;
        /// <summary>
        /// Filled once by SetTabs: the overview tab first, then one tab per reference display, in
        /// on-page order.
        /// </summary>
        public ObservableCollection<DiagnosticTab> Tabs { get; } = new();

        /// <summary>
        /// Created in SetTabs from the dashboard page and released in DisposeModuleCaches.
        /// </summary>
        public DiagnosticOverviewVm DiagnosticOverviewPage { get; private set; }
        /// <summary>
        /// Points to the view model of the module most recently shown. Switching back to the
        /// overview does not clear it, because the overview has no entry in the module cache.
        /// </summary>
        public DiagnosticViewVm DiagnosticModulePage { get; private set; }

        /// <summary>
        /// Running sample index passed to SaveLiveData. It grows by one on every tick and is not
        /// reset when a recording starts; only CleanLiveLog sets it back to 0.
        /// </summary>
        long timcounter = 0;
        /// <summary>
        /// Tick interval in milliseconds, taken from the slider value in seconds, so 0.25 becomes
        /// 250.
        /// </summary>
        private int TimeIntervallLiveData;
        /// <summary>
        /// Holds at most one live timer. It is replaced on each start and set to null once a tick
        /// sees that recording has ended.
        /// </summary>
        private IDispatcherTimer LiveDataTimer;
        /// <summary>
        /// File-picker callback handed to the base data-management call; it turns a picked log into
        /// the additional diagram.
        /// </summary>
        private PickedFileHandler _handler;

        // die Aufzeichnung gehört dem Gerät: ihr Log bleibt beim Gerät, auch wenn die Seite verlassen und wieder geöffnet wird
        private string ActiveLogFile
        {
            // Looks up the active device on every access, so if the active device changes, reads
            // and writes follow the new device.
            get => App.mDataCentral.GetActiveDAODeviceSimple().ActiveLogFile;
            set => App.mDataCentral.GetActiveDAODeviceSimple().ActiveLogFile = value;
        }
        /// <summary>
        /// Set by LogFilenameBestimmen when a recording starts; empty until then.
        /// </summary>
        private string LogPfad = "";

        /// <summary>
        /// Gets or sets the currently selected diagnostic tab.
        /// </summary>
        public DiagnosticTab SelectedTab
        {
            get => _selectedTab;
            // Private, so only SetSelected changes the selection. PropertyChanged is raised even
            // when the value is the same.
            private set
            {
                try
                {
                    _selectedTab = value;
                    OnPropertyChanged(nameof(SelectedTab));
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                }
            }
        }

        public ICommand SelectTabCommand { get; }
        public ICommand OpenModuleCommand { get; }
        public ICommand TapHelpCommand { get; }
        public ICommand BackCommand { get; }
        public ICommand RefreshTime { get; }
        public ICommand StartLiveLog { get; }
        public ICommand TapEventLog { get; }
        public ICommand CleanLiveLog { get; }
        public ICommand CleanAdditionalDiagramm { get; }

        /// <summary>
        /// Holds the dashboard view stored by SetTabs plus one view per module page opened. It is
        /// emptied only by DisposeModuleCaches.
        /// </summary>
        private readonly Dictionary<int, View> _contentCache = [];      // key = Page ID
        /// <summary>
        /// Holds module pages only, never the dashboard, so an entry here means the id is a module;
        /// IsLiveDataModule depends on this.
        /// </summary>
        private readonly Dictionary<int, DiagnosticViewVm> _moduleVmCache = []; // key = Page ID
        /// <summary>
        /// The value is null when a page has no SeitenHilfe display; TappedHelp treats that like a
        /// missing entry.
        /// </summary>
        private readonly Dictionary<int, string> _helpByPageId = [];    // key=Page ID, value=Uebersetzungs_ID

        /// <summary>
        /// Gets or sets the currently rendered content view (e.g. overview or module page).
        /// </summary>
        private View _currentContent;
        public View CurrentContent
        {
            get => _currentContent;
            private set
            {
                try
                {
                    _currentContent = value;
                    OnPropertyChanged(nameof(CurrentContent));
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                }
            }
        }

        private int _columns = 2;
        /// <summary>
        /// The setter copies the new value to every DiagnosticBlock of the current module page,
        /// even when the value is unchanged. Other cached module pages pick it up when ShowTabAsync
        /// next shows them.
        /// </summary>
        public int Columns
        {
            get => _columns;
            set
            {
                try
                {
                    SetProperty(ref _columns, value);
                    if (DiagnosticModulePage?.Blocks is not null)
                    {
                        foreach (var block in DiagnosticModulePage.Blocks.OfType<DiagnosticBlock>())
                        {
                            block.Columns = Columns;
                        }
                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                }
            }
        }

        private bool _isLoading;
        /// <summary>
        /// True while ShowTabAsync runs; its finally block always resets it.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                try
                {
                    SetProperty(ref _isLoading, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                }
            }
        }

        /// <summary>
        /// Initializes diagnostic tabs and wires all UI commands.
        /// </summary>
        public DiagnosticDataVM()
        {
            // Commands are created first and the tabs last, so that SetTabs runs on a fully wired
            // view model. Any exception here is logged, and the command properties assigned before
            // the failure stay set.
            try
            {
                // Back button
                BackCommand = new Command(async () =>
                {
                    try
                    {
                        // Returns to the page at index 1, the same dashboard id SetTabs cached, so
                        // this is normally a cache hit.
                        await ShowTabAsync(App.mDataCentral.GetActiveDAODeviceSimple().dAOPages[1].id);
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                SelectTabCommand = new Command<DiagnosticTab>(async tab =>
                {
                    try
                    {
                        // A null tab, which a binding can pass, is ignored.
                        if (tab is null) return;
                        await ShowTabAsync(tab.Id);           // shows cached or builds new
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                OpenModuleCommand = new Command<int>(async id =>
                {
                    try
                    {
                        // Takes a raw page id instead of a tab; loading follows the same cache
                        // rules as tab selection.
                        await ShowTabAsync(id);               // reuse
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                TapHelpCommand = new Command<HelpContext>(async helpContext =>
                {
                    try
                    {
                        // Without a translation key no popup is shown.
                        if (helpContext?.TranslationKey is null)
                            return;

                        // By default the range is shown unconverted (factor 1, offset 0).
                        double multi = 1;
                        double math = 0;
                        string Text_temp = App.mDataCentral.GetLocalizedString(helpContext.TranslationKey);

                        if (!string.IsNullOrEmpty(helpContext.Formatting))
                        {
                            // Conversion applies only when the unit is °F and the Einheit
                            // preference is 1. Example: Formatting "0;100" gives " 32 ... 212 °F";
                            // with any other preference it gives " 0 ... 100 °F".
                            if (helpContext.Unit == "°F" && Preferences.Get("Einheit", App.EinheitDefault) == 1) //°F
                            {
                                multi = (double)9 / (double)5;
                                math = 32;
                            }
                            // The range is appended only when there are exactly two parts. A part
                            // that double.Parse cannot read throws into the catch below, and no
                            // popup appears.
                            string[] teile = helpContext.Formatting.Split(';');
                            if (teile.Length == 2)
                            {
                                double wert1 = double.Parse(teile[0], CultureInfo.InvariantCulture);
                                double wert2 = double.Parse(teile[1], CultureInfo.InvariantCulture);
                                // The bounds are parsed with the invariant culture but joined into
                                // the text with the current culture's number format.
                                Text_temp += " " + ((wert1 * multi) + math) + " ... " + ((wert2 * multi) + math) + " " + helpContext.Unit;
                            }
                        }

                        // A single OK button keyed "abort".
                        ObservableCollection<ButtonItem> ListeButtons =
                        [
                            new() { Text = App.mDataCentral.GetLocalizedString("b_OK"), Key = "abort" }
                        ];

                        await MopupService.Instance.PushAsync(new HelpPopup(null, Text_temp, ListeButtons));
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });


                TapEventLog = new Command<object>(async param =>
                {
                    try
                    {
                        // Ignores any parameter that is not an event-log item.
                        if (param is not DiagnosticEventLogItem item)
                            return;

                        // Build the texts using the converters.
                        var (errorTypeText, numberInHex, errorTextLocalized, freeTextLocalized) = EventLogTextBuilder.GetErrorTexts(item);

                        // Retrieve extended sensor values if the error item is marked as an extended event.
                        var extendedValues = EventLogTextBuilder.GetExtendedSensorValuesIfAny(item);

                        // Finally, call the popup helper with all the required texts.
                        await PopupHelper.PopUpEreignisspeicher(
                            errorTypeText,
                            numberInHex,
                            errorTextLocalized,
                            freeTextLocalized,
                            extendedValues,
                            App.mDataCentral.GetLocalizedString("b_OK")
                        );
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                RefreshTime = new Command<object>(async param =>
                {
                    try
                    {
                        // Forwards the request to the block's own RefreshRequested delegate. Other
                        // parameters, or a block without a delegate, do nothing.
                        if (param is DiagnosticModuleErrorLogBlock block)
                            block.RefreshRequested?.Invoke();

                        await Task.CompletedTask;
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                StartLiveLog = new Command<object>(async param =>
                {
                    try
                    {
                        // The live flag lives on the device, so the button acts on the device's
                        // recording even after the page was left and reopened.
                        if (param is not DiagnosticLiveDataItem vm)
                            return;

                        // Toggle live data state
                        if (App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive)
                        {
                            // Stopping does not stop the timer. The next tick sees the cleared
                            // flag, skips saving and tears the timer down. SaveLiveDataRest writes
                            // the remainder for the current log.
                            App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive = false;
                            vm.StartButtonText = App.mDataCentral.GetLocalizedString("b_LiveDiagnoseStartButton");
                            vm.SliderEnabled = true;
                            await new FileExternalHelper().SaveLiveDataRest(ActiveLogFile);
                        }
                        else
                        {
                            vm.StartButtonText = App.mDataCentral.GetLocalizedString("b_LiveDiagnoseStopButton");
                            vm.SliderEnabled = false;
                            vm.IsVisibleClean = true;


                            // Order matters: the flag is set before the timer exists, so the first
                            // tick already records, and ActiveLogFile holds the current save name
                            // before that tick compares against it.
                            App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive = true;
                            LogFilenameBestimmen();
                            ActiveLogFile = App.mDataCentral.GetSaveName(EnumFileType.Log);

                            // Timer starten mit X-Delta
                            TimeIntervallLiveData = Convert.ToInt32((vm.SliderValue * 1000), CultureInfo.InvariantCulture);
                            // The old timer is unhooked and stopped before a new one is made, so
                            // two timers never feed the same log.
                            if (LiveDataTimer is not null)
                            {
                                LiveDataTimer.Tick -= LiveDataTimer_Tick;
                                LiveDataTimer.Stop();
                            }
                            // A dispatcher timer ticks on the UI thread, so tick code can touch
                            // bound state.
                            LiveDataTimer = Application.Current.Dispatcher.CreateTimer();
                            LiveDataTimer.Interval = TimeSpan.FromMilliseconds(TimeIntervallLiveData);
                            LiveDataTimer.Tick += LiveDataTimer_Tick;
                            LiveDataTimer.Start();
                        }

                        await Task.CompletedTask;
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                CleanLiveLog = new Command<object>(async param =>
                {
                    try
                    {
                        if (param is not DiagnosticLiveDataItem vm)
                            return;

                        // Empties every series without removing legends, and resets the counter so
                        // the next sample starts at index 0.
                        foreach (var legendItem in vm.LegendItems)
                            legendItem.Values.Clear();

                        timcounter = 0;

                        await Task.CompletedTask;
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });

                // The parameter is unused. The block is found by its localized title, and only the
                // first match is removed.
                CleanAdditionalDiagramm = new Command<object>(async param =>
                {
                    try
                    {
                        if (DiagnosticModulePage is null)
                            return;

                        var old = DiagnosticModulePage.Blocks
                            .FirstOrDefault(x => x.Title == App.mDataCentral.GetLocalizedString("b_AdditionalDiagram"));

                        if (old is not null)
                            DiagnosticModulePage.Blocks.Remove(old);

                        await Task.CompletedTask;
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
                    }
                });



                // Handle Filepicker Result for Live-Data
                _handler = new PickedFileHandler(async picked =>
                {
                    // Blocks is bound to the UI, so the change is marshalled to the main thread.
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        try
                        {
                            if (DiagnosticModulePage is null)
                                return;

                            // Any earlier additional diagram is removed first, so each pick leaves
                            // one block with that title.
                            var old = DiagnosticModulePage.Blocks
                                .FirstOrDefault(x => x.Title == App.mDataCentral.GetLocalizedString("b_AdditionalDiagram"));

                            if (old is not null)
                                DiagnosticModulePage.Blocks.Remove(old);

                            IModuleBlock blockLiveData = new DiagnosticModuleLiveDataBlock
                            {
                                Title = App.mDataCentral.GetLocalizedString("b_AdditionalDiagram")
                            };

                            // The picked file's data is parsed into diagram data and wrapped as a
                            // single item in a new live-data block.
                            DiagrammData diagrammData = App.mDataCentral.ReadLiveData(picked.Data);

                            blockLiveData.Items.Add(new DiagnosticLiveDataAdditionalItem(diagrammData));
                            DiagnosticModulePage.Blocks.Add(blockLiveData);
                        }
                        catch (Exception ex)
                        {
                            INTError.ErrEintrag(TAG + "." + nameof(_handler), ex);
                        }
                    });
                });

                // Init with Standard Tabs
                ShowDatamanagement();
                // At this point SelectedTab is still null, so ShowDatamanagement above depends
                // only on the extended data-management preference.
                SetTabs();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
            }
        }

        #region "Live-Data"

        /// <summary>
        /// Handles the live data timer tick and controls performance-optimized rescheduling.
        /// Stops the timer after finalizing cleanup when live logging has ended.
        /// </summary>
        private void LiveDataTimer_Tick(object sender, EventArgs e)
        {
            // If the tick returns true, Start is called again. Otherwise the handler is unhooked,
            // the timer stopped and the field cleared, so the next start builds a fresh one.
            try
            {
                bool shouldContinue = OnLiveTimerTick();

                if (shouldContinue)
                {
                    LiveDataTimer.Start();
                }
                else
                {
                    LiveDataTimer.Tick -= LiveDataTimer_Tick;
                    LiveDataTimer.Stop();
                    LiveDataTimer = null;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(LiveDataTimer_Tick), ex);
                // After an exception the timer is only stopped and stays hooked; the next start
                // unhooks and replaces it.
                LiveDataTimer?.Stop();
            }
        }

        /// <summary>
        /// Executes one live-data timer cycle.
        /// Returns <c>true</c> when the timer should continue,
        /// <c>false</c> when live data has ended and timer cleanup should stop.
        /// </summary>
        private bool OnLiveTimerTick()
        {
            // Defaults to false, so an exception in the try makes the tick report "stop" and ends
            // the timer.
            bool isLiveActive = false;
            bool finalizeLastLogAfterParameterReset = false;

            try
            {
                if (App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive)
                {
                    // Fetches the current save name each tick. A change against ActiveLogFile
                    // means a new log began during the recording.
                    string newLogFile = App.mDataCentral.GetSaveName(EnumFileType.Log);

                    if (ActiveLogFile != newLogFile && newLogFile is not null)
                    {
                        // Example: ActiveLogFile "A" and a new name "B" lead to SaveLiveData("A",
                        // n, interval, true), and then ActiveLogFile becomes "B", so the next
                        // sample goes to B.
                        finalizeLastLogAfterParameterReset = true;
                    }

                    var fileExHelper = new FileExternalHelper();
                    fileExHelper.SaveLiveData(ActiveLogFile, timcounter, TimeIntervallLiveData, finalizeLastLogAfterParameterReset);

                    ActiveLogFile = newLogFile;
                }

                // Increments on every tick, including the final one after recording stopped.
                timcounter++;
                // The flag is read after saving, so a stop during this tick ends the timer now.
                isLiveActive = App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(OnLiveTimerTick), ex);
            }

            return isLiveActive;
        }

        /// <summary>
        /// Determine the log path
        /// </summary>
        private void LogFilenameBestimmen()
        {
            try
            {
                // Key part taken from the article number: the character at index 3 plus the three
                // characters at indexes 5 to 7. "ABCDEFGH" gives "DFGH". A number shorter than 8
                // characters throws, and the error is logged, leaving LogPfad unchanged.
                string ArtikelNr = App.mDataCentral.GetArticelNr(App.mDataCentral.GetActualDevice()).Substring(3, 1) +
                                   App.mDataCentral.GetArticelNr(App.mDataCentral.GetActualDevice()).Substring(5, 3);

                // With serial 1234 the full key is "DFGH_1234".
                string SerialNumber = "_" + App.mDataCentral.GetSerialNumber(App.mDataCentral.GetActualDevice()).ToString();

                DAODevice dAODevice = App.mDataCentral.GetActiveDAODeviceSimple().dAODevice;
                LogPfad = App.fh.RENTADEX_GetDataPath(ArtikelNr + SerialNumber, dAODevice);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(LogFilenameBestimmen), ex);
            }
        }
        #endregion

        /// <summary>
        /// Create the converted texts listed under the error test.
        /// </summary>                            
        private (string errorTypeText, string numberInHex, string errorTextLocalized, string freeTextLocalized) GetErrorTexts(DiagnosticEventLogItem item)
        {
            // The value converters are called directly, outside any binding, with the value also
            // passed as the converter parameter and a null culture.
            try
            {
                var errorTypeConverter = new ErrorTypeToTextConverter();
                var errorNrToErrorTextConverter = new ErrorNrToErrorTextConverter();
                var errorNrToDescriptionConverter = new ErrorNrToDescriptionConverter();
                var errorNrToFreeValueConverter = new ErrorNrToFreeValueConverter();

                // A converter result that is not a string becomes an empty string.
                string errorTypeText = errorTypeConverter.Convert(item.ErrorItem.ErrorType, null, item.ErrorItem.ErrorType, null) as string ?? "";
                string numberInHex = errorNrToErrorTextConverter.Convert(item.ErrorItem.Fehlernummer, null, item.ErrorItem.Fehlernummer, null) as string ?? "";
                string errorTextLocalized = errorNrToDescriptionConverter.Convert(item.ErrorItem.Fehlernummer, null, item.ErrorItem.Fehlernummer, null) as string ?? "";
                // For freeText, we call the converter with an array of values.
                var parameters = new object[] { item.ErrorItem.FreierWert, item.ErrorItem.Fehlernummer };
                string freeTextLocalized = errorNrToFreeValueConverter.Convert(
                    parameters,
                    null,
                    parameters,
                    null
                ) as string ?? "";

                return (errorTypeText, numberInHex, errorTextLocalized, freeTextLocalized);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(GetErrorTexts), ex);
                // On any failure all four texts are empty, so the popup can still open.
                return ("", "", "", "");
            }
        }

        /// <summary>
        /// Collects the extended sensor values to the clicked error item.
        /// </summary>                            
        private List<SensorClass> GetExtendedSensorValuesIfAny(DiagnosticEventLogItem item)
        {
            try
            {
                // Number of extended sensors in the second range. Nothing is collected unless it
                // is positive and the item is flagged as an extended event.
                int actualNrExtSensors = App.mDataCentral.cC.dAOPYF.GetInfoAnzahlSensorenBereich2();

                if (actualNrExtSensors > 0 && item.ErrorItem.ErweitertesEreignis)
                {
                    // The capacity is only a size hint; the list can end shorter, because null
                    // entries and text displays are skipped.
                    var summarySenors = new List<SensorClass>(capacity: actualNrExtSensors);
                    var converterBezeichnung = new ArrayBezeichnungConverter();
                    var converterWert = new ArraySensorWertConverter();
                    var converterUnit = new ArrayEinheitConverter();

                    for (int i = 0; i < actualNrExtSensors; i++)
                    {
                        ErwFSpeicher sdata = App.mDataCentral.cC.dAOPYF.Info.SensorData[i];
                        if (sdata is null)
                            continue;

                        if (sdata.Anzeigetyp_ID != (int)EnumDisplayTyp.Text)
                        {
                            // Description and value are read from the item's extended-memory slot,
                            // with the sensor position as the parameter.
                            var description = converterBezeichnung.Convert(item.ErrorItem.IndexErweiterterSpeicher, null, i, null) as string ?? "";
                            var wert = converterWert.Convert(item.ErrorItem.IndexErweiterterSpeicher, null, i, null);
                            var paraIndex = TryGetLiveParameterIndex(sdata.Parameter_ID);
                            // If the sensor's parameter is a known live parameter, the unit comes
                            // from that live value; otherwise it comes from the item's
                            // extended-memory slot.
                            string unit = paraIndex != -1 ?
                                converterUnit.Convert(App.mDataCentral.cC.LiveParameters[paraIndex].Value, null, i, null) as string ?? "" :
                                converterUnit.Convert(item.ErrorItem.IndexErweiterterSpeicher, null, i, null) as string ?? "";

                            summarySenors.Add(new SensorClass
                            {
                                description = description,
                                value = wert?.ToString(),
                                unit = unit
                            });
                        }
                    }
                    return summarySenors;
                }
                else
                {
                    return [];
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(GetExtendedSensorValuesIfAny), ex);
                return [];
            }
        }

        /// <summary>
        /// Resolves the index of the live parameter matching the provided parameter ID.
        /// </summary>
        private int TryGetLiveParameterIndex(object parameterIdObj)
        {
            try
            {
                // Accepts boxed numbers or numeric strings; a null id converts to 0. The value is
                // narrowed to int for the comparison.
                long paraValue = Convert.ToInt64(parameterIdObj);
                return App.mDataCentral.cC.LiveParameters.FindIndex(p => p.ParameterID == (int)paraValue);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(TryGetLiveParameterIndex), ex);
                // -1 means either "not found", as returned by FindIndex, or a conversion failure.
                return -1;
            }
        }

        #region "Tabs"
        /// <summary>
        /// Configure Tabs and the Uebersetzungen_ID
        /// </summary>
        private void SetTabs()
        {
            try
            {
                // The page at index 1 is taken as the dashboard. Its id becomes the overview tab
                // id used by BackCommand and ShowTabAsync.
                DAOPage pageDash = App.mDataCentral.GetActiveDAODeviceSimple().dAOPages[1];

                // Pick only displays that should be shown as tabs
                List<DAODisplayValue> itemlist = pageDash.werte
                    .Where(x => x.anzeigeTyp == (int)EnumDisplayTyp.Verweis || x.anzeigeTyp == (int)EnumDisplayTyp.StatusVerweis)
                    .OrderBy(x => x.positionAufSeite)
                    .ToList();

                // Build tabs: overview + module tabs
                Tabs.Add(new DiagnosticTab(pageDash.id, pageDash.seitenTitel));
                // Stores the dashboard's help id. Module help ids are added later, when
                // ShowTabAsync first builds each module.
                _helpByPageId[pageDash.id] = pageDash.werte.FirstOrDefault(x => x.anzeigeTyp == (int)EnumDisplayTyp.SeitenHilfe)?.Uebersetzungs_ID;

                foreach (DAODisplayValue helpButton in itemlist)
                {
                    // A module tab's id is the display's TelegrammBlock, and it is later used as
                    // the page id for lookups and DiagnosticViewVm. Calling SetTabs again would
                    // add duplicate tabs.
                    Tabs.Add(new DiagnosticTab(helpButton.TelegrammBlock, App.mDataCentral.GetLocalizedString(helpButton.Uebersetzungs_ID)));
                }

                // Preselect LD Overview 
                DiagnosticOverviewPage = new DiagnosticOverviewVm(pageDash);
                // The dashboard view is cached here, so ShowTabAsync builds its ParameterOverview
                // fallback only when this entry is missing, for example after DisposeModuleCaches.
                CurrentContent = new ContentViews.DiagnosticOverview { BindingContext = this };

                // set the first cache entry to the overview
                _contentCache[pageDash.id] = CurrentContent;

                SetSelected(pageDash.id);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(SetTabs), ex);
            }
        }

        /// <summary>
        /// Set Selected
        /// </summary>                            
        private void SetSelected(int id)
        {
            try
            {
                // Every tab whose id matches is flagged; SelectedTab gets the first match, or null
                // if no tab has that id.
                foreach (DiagnosticTab tab in Tabs)
                {
                    tab.IsSelected = tab.Id == id;
                }

                SelectedTab = Tabs.FirstOrDefault(t => t.Id == id);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DiagnosticDataVM), ex);
            }
        }


        /// <summary>
        /// Show a tab and load content
        /// </summary>
        private async Task ShowTabAsync(int id)
        {
            try
            {
                // Selection and the loader are set before any await, so the tab highlight changes
                // at once even if loading takes time.
                SetSelected(id);
                IsLoading = true;

                // Let the UI draw the loader & tab state before any heavy work
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Task.Yield();      // let UI present the loader state
                    await Task.Delay(16);    // one frame to avoid jank/hitch
                });

                // 1) Cache hit → immediate bind
                if (_contentCache.TryGetValue(id, out var cached))
                {
                    CurrentContent = cached;
                    if (_moduleVmCache.TryGetValue(id, out var vmCached))
                    {
                        DiagnosticModulePage = vmCached;
                        foreach (var b in DiagnosticModulePage.Blocks.OfType<DiagnosticBlock>())
                            b.Columns = Columns;
                    }
                    return;
                }

                // 2) First ever open → build on UI thread
                if (id == App.mDataCentral.GetActiveDAODeviceSimple().dAOPages[1].id)
                {
                    var overview = new ContentViews.ParameterOverview
                    {
                        BindingContext = this
                    };

                    _contentCache[id] = overview;
                    CurrentContent = overview;
                    return;
                }

                // The module view model is built on the thread pool with the current column count;
                // the code after the await resumes on the calling context.
                var newVm = await Task.Run(() => new DiagnosticViewVm(id, Columns));
                // Another call may have switched tabs or cached this id during the build, so that
                // result is disposed instead of overwriting the newer state. Example: the user
                // opens tab 7 and then taps tab 8 before 7 finishes; the model for 7 is dropped.
                if (SelectedTab?.Id != id || _moduleVmCache.ContainsKey(id))
                {
                    newVm.Dispose();
                    return;
                }
                DiagnosticModulePage = newVm;

                var content = new ContentViews.DiagnosticView { BindingContext = this };
                _contentCache[id] = content;
                _moduleVmCache[id] = DiagnosticModulePage;

                // The help id is null when the page or its SeitenHilfe display is missing.
                _helpByPageId[id] = App.mDataCentral.GetActiveDAODeviceSimple()?.dAOPages.FirstOrDefault(p => p.id == id)?.werte
                                            .FirstOrDefault(x => x.anzeigeTyp == (int)EnumDisplayTyp.SeitenHilfe)?.Uebersetzungs_ID;

                CurrentContent = content;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(ShowTabAsync), ex);
            }
            finally
            {
                // Runs on every path, including cache hits and discarded builds, so the loader
                // never stays on and the data-management button always matches the newly selected
                // tab.
                IsLoading = false;
                ShowDatamanagement();
            }
        }
        #endregion

        /// <summary>
        /// Event Handler für Toolbarbutton
        /// </summary>
        protected override void TappedDatamanagement()
        {
            try
            {
                // The open list stays empty unless the selected module shows live data.
                List<EnumDatamanagementOpenShow> datamanagementOpenShows = [];
                List<EnumDatamanagementSaveShow> datamanagementSaveShows =
                [
                    EnumDatamanagementSaveShow.DIAGNOSTICREPORT
                ];

                // speichern nur, wo die Speicherseite etwas zeigt: die erweiterte Datenverwaltung (den Diagnosebericht baut nichts)
                if (!IsExtendedDatamanagement)
                    datamanagementSaveShows.Clear();

                // ein Live-Daten-Log öffnen (zusätzliches Diagramm), wo das Modul Live-Daten zeigt
                if (IsLiveDataModule)
                    datamanagementOpenShows.Add(EnumDatamanagementOpenShow.LOGFILE);

                // Picked files are delivered to the file-picker callback, which adds the
                // additional diagram to the current module.
                base.TappedDatamanagement(datamanagementOpenShows, datamanagementSaveShows, _handler);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(TappedDatamanagement), ex);
            }
        }

        /// <summary>
        /// 🖫 nur, wo die Datenverwaltung für den Reiter etwas zeigt: ein Live-Daten-Log zum Öffnen oder die erweiterte Datenverwaltung
        /// (den Diagnosebericht baut nichts)
        /// </summary>
        private void ShowDatamanagement() => IsEnbTappedDatamanagement = IsLiveDataModule || IsExtendedDatamanagement;

        /// <summary>
        /// True only for a cached module whose blocks include a live-data block, so the dashboard
        /// never counts. Adding the additional diagram also adds such a block.
        /// </summary>
        private bool IsLiveDataModule => SelectedTab != null && _moduleVmCache.TryGetValue(SelectedTab.Id, out var modulePage) && modulePage.Blocks.OfType<DiagnosticModuleLiveDataBlock>().Any();

        /// <summary>
        /// Read from preferences on each access, so a changed setting applies at the next
        /// ShowDatamanagement.
        /// </summary>
        private static bool IsExtendedDatamanagement => Preferences.Get(App.keyIsExtendedDatamanagement, App.IsExtendedDatamanagementActiveDefault);


        /// <summary>
        /// Button Hilfe
        /// </summary>
        /// <param name="hText"></param>
        protected override void TappedHelp(string hText)
        {
            try
            {
                // The passed text is ignored; help comes from the selected page's help id, and
                // null is passed to the base when there is no tab, no entry or a blank id.
                int? id = SelectedTab?.Id;
                if (id == null || !_helpByPageId.TryGetValue(id.Value, out var tid) || string.IsNullOrWhiteSpace(tid))
                    tid = null;

                base.TappedHelp(tid);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(TappedHelp), ex);
            }
        }

        /// <summary>
        /// AppThemeChanged Event
        /// </summary>
        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }

        public void DisposeModuleCaches()
        {
            // Disposes each cached module view model and the overview view model, then empties
            // both caches. Tabs and help ids remain, and DiagnosticModulePage still references the
            // last module model until ShowTabAsync rebuilds it.
            try
            {
                foreach (var vm in _moduleVmCache.Values)
                    vm.Dispose();

                DiagnosticOverviewPage.Dispose();
                _moduleVmCache.Clear();
                _contentCache.Clear();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(DisposeModuleCaches), ex);
            }
        }
    }
}
