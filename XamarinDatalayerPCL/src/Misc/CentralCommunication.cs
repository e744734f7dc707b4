/*
 * Turns a raw byte stream into telegrams: UpdateReceivedData appends incoming bytes to a fixed
 * receive buffer, SearchStartCharacter drops everything before the first byte 2, and
 * SearchAndProcessTelegram cuts out a frame ending in byte 13 and hands it to SaveData. Framing
 * and checksum errors are logged and counted in static counters that are shared by all instances
 * and exposed as strings through GetNumberDataBinding. The constructor attaches restart-or-stop
 * handlers to six dispatcher timers, picks access-level identifiers, and starts a 3-second timer.
 * That timer compares the telegram count between ticks to set LiveParameter.IsVisible. The getters
 * hand out shared binding objects, some after resetting one field.
 */
using System.Net.WebSockets;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc;

public partial class CentralCommunication
{
    /// <summary>
    /// Static, so a single instance is shared by every CentralCommunication; AnzahlTelegrammeOld
    /// holds the telegram count seen at the previous 3-second check.
    /// </summary>
    private static Timer TimerConnected;
    private static int AnzahlTelegrammeOld;

    /// <summary>
    /// Filled from diagnosticDB in the constructor.
    /// </summary>
    private List<StatusUniversell> statusUniversell;

    private DiagrammUniversell diagrammUniversell;

    /// <summary>
    /// Caps how many bytes UpdateReceivedData stores; bytes arriving while the buffer is full are
    /// dropped without an error count.
    /// </summary>
    private const int EMPFANGSBUFFERLÄNGE = 2048;
    public List<DAOLiveParameter> LiveParameters = new();
    private List<int> ListeParaInDatenanzeige = new();
    private List<int> ListeDeviceTelegramme = new();

    private DataCentral mDataCentral;
    private int LiveAbfrageCounter = 0;

    private bool LiveParaStarted;

    /// <summary>
    /// Holds bytes not yet framed, always starting at index 0; Empfangslänge says how many of them
    /// are valid.
    /// </summary>
    private readonly byte[] Empfangsbuffer = new byte[2048];
    private Enums.EnumFlowControl FlowControl;

    //Timervariablen
    private int timerParaInMilisekunden = 50;
    private int timerPYFInMilisekunden = 50;
    private bool demoDataFlag = false;
    private bool kundenSNsend = false;
    private int JumpInTime = 131071;
    /// <summary>
    /// Each of the 90 entries is set to Helpers.TELEGRAMMSTATUS_START by the constructor.
    /// </summary>
    private int[] TelegrammKennung = new int[90];

    private int SendenWiederholung = 0;
    private int indexPSpeicher = 0;
    private int Empfangslänge = 0;
    private int LiveParaAbrageCounter = 0;
    private int LiveParaRefreshCounter = 6;
    private int LiveParaLetzteID;
    private int LiveParaLetzteID_Timer;
    private string sendeCommando = "";

    /// <summary>
    /// These three are set by the constructor according to the access level and stay empty for
    /// levels other than 0 to 3.
    /// </summary>
    public string KENNUNG = "";
    public string STARTPARA = "";
    public string PRUEFPARA = "";
    private readonly int WIEDERHOLANZAHL = 10;
    private readonly int WIEDERHOLANZAHL_PYF = 10;
    private readonly int WIEDERHOLANZAHL_SYNC = 3;
    private readonly int LIVEPARAABFRAGEANZAHL_MAX = 3;
    private readonly int LIVEPARAREFRESHTIME_30S = 6;
    private readonly int WIEDERHOLZEIT = 10;
    private readonly int WIEDERHOLZEIT_PYF = 10;
    private readonly int WIEDERHOLZEIT_SYNC = 10;
    private readonly int WIEDERHOLZEIT_RESET = 10;
    public bool IsWaitActive = true;

    public BLEBinding BLEData = new();

    private long AnzahlLeseParameter = 0;
    private long AnzahlSchreibParameter = 0;
    private List<DAOParaRegister> paraSpeicher;
    private long AnzahlParaSpeicher = 0;

    public int ResetRequestFunction = 1;

    private DAOIM dAOIM;
    private int IMDatenpunkt = 0;
    private int IMTeilbereich = 0;
    private int IMParameter = 10000;
    public DAOPYF dAOPYF;
    private int PYFDatenpunkt = 0;
    private int PYFindex_old = 65535;
    private int PYFTeilbereich = 0;
    public bool ErwSpeicher = false;

    private bool DP_Activ = true;
    public bool kddDataActiv = false;
    private long LastError = 0;
    private NumberDataBinding NumberData = new();
    private WaitBinding LastEmpfangen = new();
    private ParameterBinding ParameterEmpfangen = new();
    private ExtendedDeviceBinding ExtendedDevBinding = new();
    public Helpers.PARASTATUS ParameterStatus;
    public Helpers.IMSTATUS IMStatus;
    public Helpers.PYFSTATUS PYFStatus;
    public Helpers.SYNCSTATUS SyncStatus;
    public Helpers.DPSTATUS DPStatus;
    public DAODeviceSimpleNew dAODeviceSimpleNew = new DAODeviceSimpleNew();

    //Timer für ParameterAbfrage
    private IDispatcherTimer LiveParaDispatcherTimer = Application.Current.Dispatcher.CreateTimer();
    /// <summary>
    /// Created in field initializers, so Application.Current and its Dispatcher must exist when an
    /// instance is constructed; the Tick handlers are attached in TimerInit.
    /// </summary>
    private IDispatcherTimer ParaDispatcherTimer = Application.Current.Dispatcher.CreateTimer();
    private IDispatcherTimer IMDispatcherTimer = Application.Current.Dispatcher.CreateTimer();
    private IDispatcherTimer PYFDispatcherTimer = Application.Current.Dispatcher.CreateTimer();
    private IDispatcherTimer SyncDispatcherTimer = Application.Current.Dispatcher.CreateTimer();
    private IDispatcherTimer TelDetectionDispatcherTimer = Application.Current.Dispatcher.CreateTimer();
    private bool isRunning_PYFTimer = false;
    private bool isRunning_SyncTimer = false;
    private bool isRunning_ParaTimer = false;
    private bool isRunning_IMTimer = false;
    private bool isRunning_LiveParaTimer = false;
    private bool iSComplete_LiveParameter = false;

    //Zugriffsberechtigung
    private EnumAppAccessLevel ccAccessLevel;

    public bool PWResponse = false;
    public int PASSWORT;
    /// <summary>
    /// These counters are static and shared by every instance; AnzahlTelegramme is also read by
    /// CheckIsDeviceConnected.
    /// </summary>
    public static int EmpfangLaengenfehler;
    public static int EmpfangLRCFehler;
    public static int AnzahlTelegramme;
    public static int EmpfangKenungFehler;
    private bool tTelegrammDetectionRunning;
    private bool _isPYFButtonActive = false;

    public bool DemoDataFlagActive
    {
        get => demoDataFlag;
        set => demoDataFlag = value;
    }

    public bool IsPYFButtonActive
    {
        get => _isPYFButtonActive;
        set => _isPYFButtonActive = value;
    }
    #region OLD

    public int getSendenWiederholung()
    {
        return SendenWiederholung;
    }

    /// <summary>
    /// Every handler runs its tick method and restarts the timer when it returns true, or stops it
    /// on false; if the tick method throws, the error is logged and neither call is made. The
    /// constructor calls this; each further call adds another handler to every timer.
    /// </summary>
    public void TimerInit()
    {
        try
        {
            LiveParaDispatcherTimer.Tick += (s, e) =>
            {
                try
                {
                    if (OnLiveParaTimerTick())LiveParaDispatcherTimer.Start();
                    else LiveParaDispatcherTimer.Stop();
                }
                catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit.LiveParaDispatcherTimer", ex); }
            };
            ParaDispatcherTimer.Tick += (s, e) =>
            {
                try{if (OnParaTimerTick())ParaDispatcherTimer.Start();else ParaDispatcherTimer.Stop();}
                catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit.ParaDispatcherTimer", ex); }
            };
            IMDispatcherTimer.Tick += (s, e) =>
            {
                try{if (OnIMTimerTick())IMDispatcherTimer.Start();else IMDispatcherTimer.Stop();}
                catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit.IMDispatcherTimer", ex); }
            };
            PYFDispatcherTimer.Tick += (s, e) =>
            {
                try{if (OnPYFTimerTick())PYFDispatcherTimer.Start();else PYFDispatcherTimer.Stop();}
                catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit.PYFDispatcherTimer", ex); }
            };
            SyncDispatcherTimer.Tick += (s, e) =>
            {
                try{if (OnSyncTimerTick())SyncDispatcherTimer.Start();else SyncDispatcherTimer.Stop();}
                catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit.SyncDispatcherTimer", ex); }
            };
            TelDetectionDispatcherTimer.Tick += (s, e) =>
            {
                try{if (OnTelegramDetectionTick())TelDetectionDispatcherTimer.Start();else TelDetectionDispatcherTimer.Stop();}
                catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit.TelDetectionDispatcherTimer", ex); }
            };
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".TimerInit", ex); }
    }

    /// <summary>
    /// Clears any previously received text before the shared instance is returned.
    /// </summary>
    public WaitBinding GetWaitBinding()
    {
        try
        { LastEmpfangen.ReceivedData = ""; }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".GetWaitBinding", ex); }
        return LastEmpfangen;
    }

    /// <summary>
    /// Resets the parameter count to 0 before the shared instance is returned; errors are logged
    /// under the GetWaitBinding tag.
    /// </summary>
    public ParameterBinding GetParameterBinding()
    {
        try
        { ParameterEmpfangen.AnzParameter = 0.0d; }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".GetWaitBinding", ex); }
        return ParameterEmpfangen;
    }

    /// <summary>
    /// Unless kundenSNsend is set, the customer serial shown is replaced by "--".
    /// </summary>
    public LiveParameterBinding GetLiveParameterBinding()
    {
        try
        { if (!kundenSNsend) LiveParameter.kundenSN = "--"; }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".GetLiveParameterBinding", ex); }
        return LiveParameter;
    }

    /// <summary>
    /// Copies the four static counters into the binding's string properties at call time; later
    /// increments only reach it through another call, except the length-error count, which
    /// AddReceivingFrameError refreshes directly.
    /// </summary>
    public NumberDataBinding GetNumberDataBinding()
    {
        try
        {
            NumberData.AnzahlTelegramme = $"{AnzahlTelegramme}";
            NumberData.AnzahlFehlerLänge = $"{EmpfangLaengenfehler}";
            NumberData.AnzahlFehlerPrüfsumme = $"{EmpfangLRCFehler}";
            NumberData.AnzahlFehlerKennung = $"{EmpfangKenungFehler}";
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".GetNumberDataBinding", ex); }
        return NumberData;
    }

    /// <summary>
    /// Reports iSComplete_LiveParameter, not whether LiveParaDispatcherTimer is running.
    /// </summary>
    public bool GetLiveparaTimerStatus()
    {
        return iSComplete_LiveParameter;
    }

    public BLEBinding GetBLEBinding()
    {
        return BLEData;
    }

    public ParameterBinding GetParaBinding()
    {
        return ParameterEmpfangen;
    }
    public ExtendedDeviceBinding GetExtendedDeviceBinding()
    {
        return ExtendedDevBinding;
    }

#endregion

    /// <summary>
    /// Steps run in order inside one try, so an exception logs and skips the remaining steps. For
    /// example, if GetStatusUniversellObj throws, TelegrammKennung keeps its default zeros and
    /// ParameterStatus is not set to AUS.
    /// </summary>
    public CentralCommunication(DataCentral dc, int accessLevel)
    {
        try
        {
            TimerInit();
            mDataCentral = dc;
            ccAccessLevel = (EnumAppAccessLevel)accessLevel;
            switch (accessLevel)
            {
                case 0:
                    KENNUNG = "E";
                    STARTPARA = "6351E77D6E";
                    PRUEFPARA = "BF";
                    break;
                // Levels 2 and 3 share KENNUNG "K" but use different STARTPARA and PRUEFPARA
                // values.
                case 1:
                    KENNUNG = "O";
                    STARTPARA = "63A801BDB2";
                    PRUEFPARA = "C3";
                    break;
                case 2:
                    KENNUNG = "K";
                    STARTPARA = "63A149CD69";
                    PRUEFPARA = "C2";
                    break;
                case 3:
                    KENNUNG = "K";
                    STARTPARA = "64A149CD69";
                    PRUEFPARA = "C1";
                    break;
            }

            InitializeTimer();
            statusUniversell = mDataCentral.diagnosticDB.GetStatusUniversellObj();
            // Count() here is the LINQ extension over the 90-element array.
            for (var i = 0; i < TelegrammKennung.Count(); i++) TelegrammKennung[i] = Helpers.TELEGRAMMSTATUS_START;
            ParameterStatus = Helpers.PARASTATUS.AUS;
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".CentralCommunication", ex); }
    }

    private void InitializeTimer()
    {
        try
        {
            // The isTimerInitialized flag stops a second call from creating another timer and
            // overwriting the static field.
            if (!isTimerInitialized)
            {
                // System.Threading.Timer: the first callback comes after 3000 ms and then every
                // 3000 ms, on a thread-pool thread rather than the UI dispatcher.
                TimerConnected = new Timer(CheckIsDeviceConnected, null, 3000, 3000);
                isTimerInitialized = true;
            }
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".InitializeTimer", ex); }
    }

    /// <summary>
    /// If new telegrams arrived since the last tick, the new count is stored and IsVisible is set
    /// false; if none arrived, it is set true. Example: 120 at the previous tick and 125 now gives
    /// false and stores 125; the next tick with 125 again gives true.
    /// </summary>
    private void CheckIsDeviceConnected(object stateInfo)
    {
        try
        {
            if (AnzahlTelegramme != AnzahlTelegrammeOld)
            {
                AnzahlTelegrammeOld = AnzahlTelegramme;
                LiveParameter.IsVisible = false;
            }
            else LiveParameter.IsVisible = true;
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".CheckIsDeviceConnected", ex); }
    }

    /// <summary>
    /// Framing repeats while more than 11 bytes are buffered and the previous pass consumed
    /// something. A false result means no end byte has arrived yet, and the remaining bytes wait
    /// for the next call. Example: 30 bytes with byte 13 at index 20 yields one 21-byte frame and
    /// leaves 9 bytes, so the loop ends.
    /// </summary>
    public void UpdateReceivedData(byte[] data)
    {
        try
        {
            bool TelegramGefunden = true;
            for (int i = 0; i < data.Length; i++)
            {
                if (Empfangslänge < EMPFANGSBUFFERLÄNGE)
                {
                    Empfangsbuffer[Empfangslänge] = data[i];
                    Empfangslänge++;
                }
            }

            // The single & evaluates both bool operands, which gives the same result as && here.
            while (Empfangslänge > 11 & TelegramGefunden) { SearchStartCharacter(true); TelegramGefunden = SearchAndProcessTelegram(); }
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".UpdateReceivedData", ex); }
    }

    /// <summary>
    /// Finds the first byte 2 and shifts it down to index 0, zeroing the vacated source cells. If
    /// the buffer has no byte 2, the index equals Empfangslänge and the buffer ends up empty.
    /// Example: length 10 with byte 2 at index 2 moves 8 bytes and sets the length to 8. With
    /// isError, the whole buffer is logged as a frame error before the shift.
    /// </summary>
    private void SearchStartCharacter(bool isError)
    {
        try
        {
            //Suche STX im Startzeichenpuffer
            int StartindexInBuffer;
            for (StartindexInBuffer = 0; StartindexInBuffer < Empfangslänge; StartindexInBuffer++)
                if (Empfangsbuffer[StartindexInBuffer] == 2) break;

            //Wenn ein Fehler vorliegt ist Index = 0
            if (StartindexInBuffer > 0)
            {
                //Falsches Telegramm speichern als Länge
                if (isError) AddReceivingFrameError(Empfangsbuffer, "6");
                for (var i = 0; i < Empfangslänge - StartindexInBuffer; i++)
                {
                    Empfangsbuffer[i] = Empfangsbuffer[i + StartindexInBuffer];
                    Empfangsbuffer[i + StartindexInBuffer] = 0;
                }

                Empfangslänge = Empfangslänge - StartindexInBuffer;
            }
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".SearchStartCharacter", ex); }
    }

    /// <summary>
    /// Logs the whole 2048-byte buffer with prefix "L" and the source code, and counts the error.
    /// CutInHalf is called once the count reaches Helpers.MAXZAEHLER. The binding string is updated
    /// here directly.
    /// </summary>
    private void AddReceivingFrameError(byte[] Empfangsbuffer, string quelle)
    {
        try
        {
            INTError.DatEintragen("L " + quelle + " " + Helpers.Message2string(Empfangsbuffer));
            EmpfangLaengenfehler++;
            if (EmpfangLaengenfehler >= Helpers.MAXZAEHLER) CutInHalf();
            NumberData.AnzahlFehlerLänge = $"{EmpfangLaengenfehler}";
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".AddReceivingFrameError", ex); }
    }

    /// <summary>
    /// Same pattern as the frame error, with prefix "C" and the checksum counter, but it does not
    /// refresh NumberData.
    /// </summary>
    private void AddReceivingLRCError(byte[] Empfangsbuffer, string quelle)
    {
        try
        {
            INTError.DatEintragen("C " + quelle + " " + Helpers.Message2string(Empfangsbuffer));
            EmpfangLRCFehler++;
            if (EmpfangLRCFehler >= Helpers.MAXZAEHLER) CutInHalf();
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".AddReceivingLRCError", ex); }
    }

    /// <summary>
    /// Replaces diagnostic registers 1 to REGISTERS-1 of the given device with fresh
    /// DAODiagnoseRegister objects, leaving index 0 as it is, then zeroes the device's LapCounter.
    /// </summary>
    public void ClearMMemory(int geraet)
    {
        try
        {
            for (var i = 1; i < Helpers.REGISTERS; i++)
            {
                mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraet).SetDiagnoseRegisterAtIndex(i, new DAODiagnoseRegister(i));
            }

            mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraet).LapCounter = 0;
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + ".ClearMMemory", ex); }
    }

    /// <summary>
    /// Expects the buffer to start at a byte 2 and scans from index 10, so a byte 13 before index
    /// 10 never ends a frame. Returns true when bytes were consumed, either as a frame or as a
    /// dropped start byte, and false when the scan reaches Empfangslänge without a byte 13 or the
    /// length limit.
    /// </summary>
    private bool SearchAndProcessTelegram()
    {
        bool gefunden = false;
        try
        {
            for (int i = 10; i <= Empfangslänge; i++)
            {
                if (Empfangsbuffer[i] == 13 && i > 17)
                {
                    byte[] temp = new byte[i + 1];
                    for (int j = 0; j <= i; j++)
                        temp[j] = Empfangsbuffer[j];
                    string neueInfo = Helpers.Message2string(temp);
                }

                //zum Ende des aktuellen Telegramms gesprungen
                if (Empfangsbuffer[i] == 13)
                {
                    // Bytes 0..i form the telegram, including the end byte. Example: length 40
                    // with byte 13 at index 25 passes 26 bytes to SaveData and shifts the
                    // remaining 14 bytes down to index 0.
                    byte[] temp = new byte[i + 1];
                    for (int j = 0; j <= i; j++)
                        temp[j] = Empfangsbuffer[j];

                    SaveData(temp, false, false);
                    for (var j = 0; j < Empfangslänge - i - 1; j++)
                    {
                        Empfangsbuffer[j] = Empfangsbuffer[j + i + 1];
                        Empfangsbuffer[j + i + 1] = 0;
                    }

                    Empfangslänge = Empfangslänge - i - 1;
                    gefunden = true;
                    break;
                }

                //Telegramm zu lange wurde ETX nicht gefunden
                if (i > 73)
                {
                    AddReceivingFrameError(Empfangsbuffer, "5");

                    for (var j = 0; j < Empfangslänge - 1; j++)
                    {
                        Empfangsbuffer[j] = Empfangsbuffer[j + 1];
                        Empfangsbuffer[j + 1] = 0;
                    }

                    Empfangslänge--;
                    SearchStartCharacter(false);
                    gefunden = true;
                    break;
                }
            }
        }
        catch (Exception ex) { INTError.ErrEintrag(TAG + $".SearchAndProcessTelegram", ex); }
        return gefunden;
    }
}
