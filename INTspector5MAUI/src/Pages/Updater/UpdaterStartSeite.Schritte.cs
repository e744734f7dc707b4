using System.Collections.ObjectModel;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages.Updater;
using Helpers = XamarinDatalayerPCL.Misc.Helpers;

/// <summary>
/// Schritte des Updaters: Wartezeiten, Gateway, Parameter lesen, aus Datei laden und schreiben, Abbruch
/// </summary>
public partial class UpdaterStartSeite : ContentPage
{
    /// <summary>
    /// Prefix for the log and error entries of this page.
    /// </summary>
    private static readonly string TAG = "INTspector5MAUI.Pages.Updater.UpdaterStartSeite";

    #region Protokoll
    /// <summary>
    /// OnUSB replaces both collections at the start of each run and rebinds the lists, because the
    /// properties return whatever instance the field currently holds.
    /// </summary>
    private ObservableCollection<UpdaterProtokoll> upProtokoll = new ObservableCollection<UpdaterProtokoll>();
    private ObservableCollection<UpdaterProtokoll> errProtokoll = new ObservableCollection<UpdaterProtokoll>();

    public ObservableCollection<UpdaterProtokoll> UpProkokoll => upProtokoll;
    public ObservableCollection<UpdaterProtokoll> ErrProkokoll => errProtokoll;

    /// <summary>
    /// Fortschritt je Schritt (18 Schritte)
    /// </summary>
    private readonly double progressUpdate = 1.0 / 18;
    #endregion

    #region Wartezeiten
    /// <summary>
    /// Wartezeiten in ms nach Spannung ein (Timer01), nach dem Lesen (Timer02) und nach dem Löschen (Timer03)
    /// </summary>
    private int Timer01;
    private int Timer02;
    private int Timer03;

    /// <summary>
    /// Defaults in ms are 3000 after power on, 2000 after reading and 2000 after erasing.
    /// </summary>
    private void setDefaultTimer()
    {
        Timer01 = 3000;
        Timer02 = 2000;
        Timer03 = 2000;
    }

    /// <summary>
    /// Liest die Wartezeiten aus der timing-Datei des Geräteordners (eine Zahl in ms je Zeile)
    /// </summary>
    private void setTimerFromFile(string fileName)
    {
        try
        {
            // Lines that are not non-negative integers are dropped before the values are assigned
            // by position. The lines "5000", "x" and "1500" give Timer01 5000 and Timer02 1500,
            // and Timer03 stays at 2000.
            List<int> zeiten = File.ReadAllLines(fileName)
                .Select(l => int.TryParse(l.Trim(), out int ms) ? ms : -1)
                .Where(ms => ms >= 0)
                .ToList();
            // Defaults are set first so missing values keep their default. A read error resets all
            // three.
            setDefaultTimer();
            if (zeiten.Count > 0) Timer01 = zeiten[0];
            if (zeiten.Count > 1) Timer02 = zeiten[1];
            if (zeiten.Count > 2) Timer03 = zeiten[2];
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".setTimerFromFile", ex);
            setDefaultTimer();
        }
    }
    #endregion

    #region Gateway
    /// <summary>
    /// Schaltet das Gateway ein; ist es mit dem Gerät verbunden, läuft die Verbindung über USB
    /// </summary>
    private async Task SetGatewayAsync()
    {
        try
        {
            // Only a successful gateway switch sets USB, and OnUSB uses the connection type to
            // decide whether the sequence runs. An exception leaves the type unchanged.
            if (await App.Comm.SetGatewayAsync(true))
                App.mDataCentral.SetConnectTyp(EnumConnectTyp.USB);
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".SetGatewayAsync", ex);
        }
    }
    #endregion

    #region Parameter
    /// <summary>
    /// Parameter aus PE- und CP-Datei, die ParameterLaden an das Gerät schreibt
    /// </summary>
    private List<DAOParaRegister> paraListe = new List<DAOParaRegister>();

    /// <summary>
    /// Liest die Geräteinformation (Seriennummer, Softwareversion, Fertigungsstatus, PE-Nummer) in App.UpInfo
    /// </summary>
    private async Task<bool> StartParametrierung_LeseMode(DAODeviceSimpleNew gerät, Helpers.PARASTATUS stufe)
    {
        bool isOK = await StartParametrierung(gerät, stufe);
        try
        {
            if (isOK)
            {
                // Both old values are zero right after clear(), so only the first reading fills
                // the _alt fields and later readings update only the _neu fields. A device
                // reporting 0 for both is treated as a first reading every time.
                bool ersteLesung = App.UpInfo.p7_SVersion_major_alt == 0 && App.UpInfo.p504_PE_nummer_low_alt == 0;
                int version = GetWert(gerät, 7);
                if (ersteLesung)
                {
                    App.UpInfo.p1_Seriennummer_low = GetWert(gerät, 1);
                    App.UpInfo.p2_Seriennumemr_high = GetWert(gerät, 2);
                    // Parameter 7 holds major * 100 + minor, e.g. 512 gives 5 and 12.
                    App.UpInfo.p7_SVersion_major_alt = version / 100;
                    App.UpInfo.p7_SVersion_minor_alt = version % 100;
                    App.UpInfo.p504_PE_nummer_low_alt = GetWert(gerät, 504);
                }
                App.UpInfo.p1_Seriennummer_low_neu = GetWert(gerät, 1);
                App.UpInfo.p2_Seriennumemr_high_neu = GetWert(gerät, 2);
                App.UpInfo.p7_SVersion_major_neu = version / 100;
                App.UpInfo.p7_SVersion_minor_neu = version % 100;
                App.UpInfo.p504_PE_nummer_low_neu = GetWert(gerät, 504);
                App.UpInfo.p500_Fertigungsstatus = GetWert(gerät, 500);
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".StartParametrierung_LeseMode", ex);
            isOK = false;
        }
        return isOK;
    }

    /// <summary>
    /// Startet die Parametrierung in der Stufe stufe, wartet auf die Parameterliste und sichert sie im Geräteordner
    /// </summary>
    private async Task<bool> StartParametrierung(DAODeviceSimpleNew gerät, Helpers.PARASTATUS stufe)
    {
        try
        {
            // The wait below ends when the flow control leaves STARTPARAMETERISING. Success needs
            // it to have moved to READPARAMETER with a register list present.
            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.STARTPARAMETERISING);
            App.mDataCentral.cC.ParaStart(stufe, EnumFlowControl.STARTPARAMETERISING, "");
            if (!await WartenSolange(() => App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.STARTPARAMETERISING))
                return false;
            if (App.mDataCentral.cC.GetFlowControl() != EnumFlowControl.READPARAMETER || gerät.dAOParaRegister == null)
                return false;

            // The backup is written only when the device folder exists. Otherwise the result is
            // still true and ParameterFile keeps its earlier value.
            if (App.UpInfo.DeviceDirName != "" && Directory.Exists(App.UpInfo.DeviceDirName))
            {
                // The name carries the time to the second, so two saves in the same second write
                // the same file.
                App.UpInfo.ParameterFile = "para_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".kpd";
                string savedata = "";
                foreach (DAOParaRegister reg in gerät.dAOParaRegister)
                {
                    // Each register is written as id:value|, and multi-enum and text registers
                    // store their text instead of the number.
                    if (reg.GetParaTyp() == (int)Helpers.PARATYP.T_Multi_Enum16pos || reg.GetParaTyp() == (int)Helpers.PARATYP.T_Text)
                        savedata += reg.GetId() + ":" + reg.GetText() + "|";
                    else
                        savedata += reg.GetId() + ":" + reg.GetWert() + "|";
                }
                File.WriteAllText(Path.Combine(App.UpInfo.DeviceDirName, App.UpInfo.ParameterFile), savedata);
            }
            return true;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".StartParametrierung", ex);
        }
        return false;
    }

    /// <summary>
    /// Wartet, solange die Bedingung gilt, höchstens 60 s; false, wenn die Zeit abgelaufen ist
    /// </summary>
    private static async Task<bool> WartenSolange(Func<bool> bedingung)
    {
        // 600 polls of 100 ms make the 60 s. A condition that is already false returns true at
        // once, without waiting.
        for (int count = 0; bedingung(); count++)
        {
            if (count >= 600)
                return false;
            await Task.Delay(100);
        }
        return true;
    }

    /// <summary>
    /// Returns 0 when the register list is missing or the ID is absent, and callers cannot tell
    /// this from a stored 0.
    /// </summary>
    private static int GetWert(DAODeviceSimpleNew gerät, int id)
    {
        DAOParaRegister reg = gerät.dAOParaRegister?.FirstOrDefault(r => r.GetId() == id);
        return reg == null ? 0 : reg.GetWert();
    }

    /// <summary>
    /// Lädt die Parameter einer PE- oder CP-Datei (id:wert|...). Parameterupdate legt die Liste neu an,
    /// GaenzlUeberschreiben überschreibt gleiche Parameter mit den Werten der Datei und ergänzt die übrigen.
    /// </summary>
    private void ladeParaFromFile(string fileName, EnumUpdaterMode mode)
    {
        try
        {
            // Parameterupdate empties the list even if the file is missing, while
            // GaenzlUeberschreiben keeps it.
            if (mode == EnumUpdaterMode.Parameterupdate)
                paraListe = new List<DAOParaRegister>();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;

            foreach (string item in File.ReadAllText(fileName).Split('|'))
            {
                string[] subitem = item.Trim().Split(':');
                // Skips items without a colon or a numeric ID, such as the empty item after the
                // trailing '|'.
                if (subitem.Length < 2 || !int.TryParse(subitem[0], out int id))
                    continue;

                DAOParaRegister param = paraListe.FirstOrDefault(p => p.paraObj.Parameter_ID == id);
                if (param == null)
                {
                    param = new DAOParaRegister();
                    // IDs unknown to the diagnostic database are skipped.
                    param.paraObj = App.mDataCentral.diagnosticDB.GetPara(id);
                    if (param.paraObj == null)
                        continue;
                    paraListe.Add(param);
                }
                // A numeric value that does not parse leaves the register's previous value.
                if (param.paraObj.Datentypen_ID == (int)Helpers.PARATYP.T_Multi_Enum16pos || param.paraObj.Datentypen_ID == (int)Helpers.PARATYP.T_Text)
                    param.Text = subitem[1];
                else if (int.TryParse(subitem[1], out int wert))
                    param.Wert = wert;
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ladeParaFromFile", ex);
        }
    }

    /// <summary>
    /// Schreibt die geladenen Parameter über die Übertragungsseite an das Gerät und wartet, bis sie fertig ist
    /// </summary>
    private async Task<bool> ParameterLaden()
    {
        try
        {
            // nach App.mDataCentral.Init() muss das Gerät erst wieder an seinen Telegrammen erkannt sein
            if (!await WartenSolange(() => App.mDataCentral.GetNumberDevices() == 0 || App.mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions == null))
                return false;
            var transfer = new ParameterTransfer(paraListe, ParaTransferTyp.TransferKPD);
            await Navigation.PushAsync(transfer);
            // Polls until the transfer page shows its button, and this loop has no time limit. If
            // the binding context is not a ParameterTransferVM, it ends at once.
            while (transfer.BindingContext is ParameterTransferVM vm && !vm.IsVisibleButton)
            {
                await Task.Delay(100);
            }
            return true;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".ParameterLaden", ex);
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Bricht den Ablauf ab: Verbindung trennen, Protokollierung aus, Buttons wieder frei
    /// </summary>
    private void Abbruch()
    {
        try
        {
            // Logging switched on in step 2 is switched off here. All five buttons are enabled
            // again because OnUSB returns right after calling this.
            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.Disconnect);
            DataCentral.isLogAktiv = false;
            buUSB.IsEnabled = true;
            buFirmware.IsEnabled = true;
            buPara.IsEnabled = true;
            ladePara.IsEnabled = true;
            readPara.IsEnabled = true;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".Abbruch", ex);
        }
    }
}
