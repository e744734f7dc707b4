/*
 * Writes a list of parameter registers to a connected device and shows each written entry with its
 * outcome. The constructor picks one of three transfer routines by transfer type and starts it,
 * and AwaitTransfer watches that task so a thrown exception is logged and the button still
 * appears. Each routine builds a send string per register, hands it to App.mDataCentral.cC, then
 * polls that object's flow-control state until it leaves the send state, and treats WriteLongError
 * as failure. Entries go into ChangedParameters as ParameterTransferData rows, failed ones are
 * recoloured, and IsVisibleButton turns true when the loop ends so Clicked can pop the page.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using INTspector5MAUI.Helpers;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;
namespace INTspector5MAUI.ViewModels;
using Helpers = XamarinDatalayerPCL.Misc.Helpers;

public class ParameterTransferVM : INotifyPropertyChanged
{
    /// <summary>
    /// Rows bound to the result list; the transfer routines add to it one row per register they
    /// send, and change a row's BackgroundColor afterwards if that write failed.
    /// </summary>
    public ObservableCollection<ParameterTransferData> ChangedParameters { get; } =
        new ObservableCollection<ParameterTransferData>();

    /// <summary>
    /// Backing field for the close button's visibility; the setter raises PropertyChanged only when
    /// the value actually changes.
    /// </summary>
    bool _isVisibleButton;
    public bool IsVisibleButton
    {
        get { return _isVisibleButton; }
        set
        {
            if (_isVisibleButton != value)
            {
                _isVisibleButton = value;
                OnPropertyChanged();
            }
        }
    }
    /// <summary>
    /// Set once in the constructor and stays null when typ matches none of the switch cases;
    /// awaiting a null Task in AwaitTransfer then throws NullReferenceException, which is caught
    /// there, so the button still appears.
    /// </summary>
    Task? _transferTask;
    public ParameterTransferVM(List<DAOParaRegister> toTransfer, ParaTransferTyp typ)
    {
        // An empty list shows the button at once; the routines also set it at the end of their
        // loops, and the setter ignores the repeated true.
        if (toTransfer.Count == 0)
        {
            IsVisibleButton = true;
        }
        // Each routine runs synchronously inside the constructor up to its first await, so a list
        // with nothing to send is fully processed before the constructor returns.
        switch (typ)
        {
            case ParaTransferTyp.TransferParameter: _transferTask = TransferParameter(toTransfer, false); break;
            case ParaTransferTyp.TransferKPD: _transferTask = TransferParameter(toTransfer, true); break;
            case ParaTransferTyp.TransferKPF: _transferTask = TransferParameterKPF(toTransfer); break;
            case ParaTransferTyp.TranferVelledexDeviceData: _transferTask = TransferVelledex(toTransfer); break;
        }
        // Fire-and-forget: the constructor does not wait for the transfer, and AwaitTransfer is
        // async void so it can be called here without awaiting.
        AwaitTransfer();
        // The command only closes the page; it is always created, but the view presumably shows it
        // only once IsVisibleButton is true.
        Clicked = new Microsoft.Maui.Controls.Command(async () =>
        {
            await App.Navigation.PopAsync();
            return;
        });
    }
    public System.Windows.Input.ICommand Clicked { get; }
    /// <summary>
    /// Wartet auf den Übertrag; bricht er mit einem Fehler ab, wird der Fehler eingetragen und der Button gezeigt.
    /// </summary>
    private async void AwaitTransfer()
    {
        try
        {
            // Only observes the already running task; exceptions a routine throws after its first
            // await reach the catch below instead of the constructor.
            await _transferTask!;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag("ParameterTransferVM.Transfer", ex);
            IsVisibleButton = true;
        }
    }
    /// <summary>
    /// With IsFile true every register is sent with its stored value (GetText/GetWert); with IsFile
    /// false only registers whose new value differs from the stored one are sent, using the new
    /// value.
    /// </summary>
    private async Task TransferParameter(List<DAOParaRegister> toTransfer, bool IsFile)
    {
        foreach (DAOParaRegister p in toTransfer)
        {
            bool erwaendert = false;
            string sendString = "";
            string id = "";
            string stext = "";
            string paraText="";
            string paraValue="";
            // Text and multi-enum types go as padded text; every other type goes as a number
            // through Long2string.
            if (p.GetParaTyp() == (int)Helpers.PARATYP.T_Text || p.GetParaTyp() == (int)Helpers.PARATYP.T_Multi_Enum16pos)     // bei Textparametern
            {
                if (p.GetText() != p.GetNeuerText() || IsFile)
                {
                    string t_String;
                    if (IsFile)
                        t_String = p.GetText();
                    else
                        t_String = p.GetNeuerText();
                    // Null becomes the empty string so the Length checks below cannot throw.
                    if (string.IsNullOrEmpty(t_String))
                        t_String = "";
                    // Text is capped at 40 characters, which is already a multiple of four, so the
                    // padding step never lengthens a capped string.
                    if (t_String.Length > 40)
                        t_String = t_String.Substring(0, 40);
                    id = p.GetId().ToString("00000");
                    // Rounds the length up to the next multiple of four, e.g. length 6 gives 6 +
                    // (4 - 2) = 8, so two '\x7' characters are appended; length 8 stays 8 and an
                    // empty string stays empty.
                    int writeLength = t_String.Length % 4 == 0 ? t_String.Length : t_String.Length + (4 - t_String.Length % 4);
                    while (t_String.Length < writeLength)
                    {
                        t_String += '\x7';
                    }
                    stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                    INTError.LogEintragen(stext + "§§: neuerWert " + p.GetNeuerWert() + " neuerText " + t_String);
                    // The text form puts "st" and two '\x7' characters after the id and before the
                    // padded text, instead of a numeric value.
                    sendString = App.mDataCentral.cC.KENNUNG + "32" + Helpers.Long2string(p.GetId()) + "st" + '\x7' + '\x7' + t_String;
                    paraText=p.paraObj.Parameter_ID.ToString("00000") + " : " + stext; 
                    paraValue=t_String;
                    erwaendert = true;
                }
            }
            else
            {
                // Numeric branch: writeValue goes into the send string and writeValueLocal only
                // into the displayed text.
                if (p.GetWert() != p.GetNeuerWert() || IsFile)
                {
                    int writeValue = 0;
                    int writeValueLocal=0;
                    if (IsFile)
                    {
                        writeValue = p.GetWert();
                        writeValueLocal=p.GetWert();
                    }
                    else
                    {
                        writeValue = p.GetNeuerWert();
                        writeValueLocal=p.GetNeuerWert();
                    }
                    id = p.GetId().ToString("00000");
                    stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                    INTError.LogEintragen(stext + "§§: neuerWert " + p.GetNeuerWert() + " neuerHexwert " + writeValue);
                    // The numeric form carries only the id and value after the "32" prefix; the
                    // KPF and Velledex extended forms append min, max and user level.
                    sendString = App.mDataCentral.cC.KENNUNG + "32" + Helpers.Long2string(p.GetId()) + Helpers.Long2string(writeValue);
                    string valueString="";
                    switch (p.GetParaTyp())
                    {
                        case (int)EnumParaTyp.Auszählung:
                            {
                                // Formatting holds '/'-separated entries; if the first entry
                                // contains '=' the raw number is shown, otherwise the value is
                                // used as an index, e.g. "off/on" with value 1 shows the localized
                                // "on".
                                string[] values = p.GetFormatierung().Split('/');
                                if(values[0].Contains("="))
                                    valueString=writeValueLocal.ToString();
                                else
                                    valueString=values[writeValueLocal];                       
                                paraText=p.paraObj.Parameter_ID.ToString("00000") + " : " + stext;                                
                                paraValue=App.mDataCentral.GetLocalizedString(valueString);
                                break;
                            }
                        case (int)EnumParaTyp.Annalog_HEX:
                        case (int)EnumParaTyp.Annalog_Wert:
                        case (int)EnumParaTyp.Annalog_Wert_Prozent:
                            {
                                paraText=p.paraObj.Parameter_ID.ToString("00000") + " : " + stext;
                                paraValue=writeValueLocal.ToString();
                                break;
                            }
                        case (int)EnumParaTyp.Analog_mBar:
                        case (int)EnumParaTyp.Analog_mBarH2O:                        
                            {
                                paraText=p.paraObj.Parameter_ID.ToString("00000") + " : " + stext;
                                // These pressure types are shown in hex with at least two digits,
                                // e.g. 10 shows "0A" and 255 shows "FF".
                                paraValue=writeValueLocal.ToString("X2");
                                break;
                            }
                        default:
                            {
                                paraText=p.paraObj.Parameter_ID.ToString("00000") + " : " + stext;
                                paraValue=ParameterHelper.GetWertString(p, writeValueLocal);
                                break;
                            }        
                    }                              
                    erwaendert = true;
                }
            }
            // The row is added before sending, so the user sees the entry while its write is still
            // pending.
            if (erwaendert)
            {
                ParameterTransferData changedParameter=new ParameterTransferData(paraText,paraValue);
                ChangedParameters.Add(changedParameter);
                sendString = App.mDataCentral.cC.CompleteSendString(sendString);
                // The flow state is set to WriteShortSend before ParaStart, so the polling loop
                // below starts out waiting and exits only once the communication side moves the
                // state on.
                App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WriteShortSend);
                App.mDataCentral.cC.ParaStart(Helpers.PARASTATUS.WRITE_PAR, EnumFlowControl.WriteShortSend, sendString);
                int count = 0;
                // Polls every 100 ms; after 100 polls, about ten seconds, the state is forced to
                // WriteLongError, so a silent device counts as a failed write.
                while (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WriteShortSend)
                {
                    if (count >= 100)
                    {
                        App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WriteLongError);
                        break;
                    }
                    await Task.Delay(100);
                    count = count + 1;
                }
            

            // Reached both after a forced timeout and when the state was already WriteLongError;
            // the row is recoloured and a popup names the parameter and the localized last
            // communication error.
            if (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WriteLongError)
            {
                
                changedParameter.BackgroundColor=UIResources.IsEnabledColorLight;
                string message = App.mDataCentral.GetLocalizedString("b_DataNotWritten") + "\n";
                message += App.mDataCentral.GetLocalizedString("p_b_" + id) + ",  " + App.mDataCentral.GetLocalizedString("p_f_" + App.mDataCentral.cC.GetLastCommunicationError());
                await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_TypError"), message, App.mDataCentral.GetLocalizedString("b_OK"));
            }
            
            // Yields once per sent register so the UI can update even when no Delay ran, e.g. when
            // the flow state changed before the first poll.
            await Task.Yield();
            }
        }
        // Set only when the loop finishes normally; if it throws, AwaitTransfer sets it instead.
        IsVisibleButton = true;
    }
    /// <summary>
    /// Übertrag von KPF-Parameter
    /// </summary>
    private async Task TransferParameterKPF(List<DAOParaRegister> toTransfer)
    {
        // Only registers flagged 'x' are sent, always with their new value and without comparing
        // it to the stored one.
        foreach(DAOParaRegister p in toTransfer)
        {
            if (p.GetFlag() == 'x')
            {
                int writeValue = p.GetNeuerWert();
                string id = p.GetId().ToString("00000");
                string stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                INTError.InfoEintragen("§§ " + stext + ": neuerWert " + p.GetNeuerWert() + " neuerHexwert " + writeValue);
                // The "36" form adds min, max and user level after the id and value.
                string sendString = App.mDataCentral.cC.KENNUNG + "36" + Helpers.Long2string(p.GetId()) + Helpers.Long2string(writeValue) + Helpers.Long2string(p.GetMin()) + Helpers.Long2string(p.GetMax()) + Helpers.Long2string(p.GetBenutzerLevel());
                sendString = App.mDataCentral.cC.CompleteSendString(sendString);
                App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WriteLongBuffSend);
                App.mDataCentral.cC.ParaStart(Helpers.PARASTATUS.WRITE_STANDARD, EnumFlowControl.WriteLongBuffSend, sendString);
                // Polls every 50 ms with no retry limit, so the loop ends only when the flow state
                // leaves WriteLongBuffSend.
                while (App.mDataCentral.cC.GetFlowControl()== EnumFlowControl.WriteLongBuffSend)
                {
                    await Task.Delay(50);
                }
                // The row value lists new value, min and max padded to five digits, then the flag
                // and user level, e.g. "00042  00000  00100  x  3".
                string writteValue=p.GetNeuerWert().ToString("00000")+"  "+p.GetMin().ToString("00000")+"  "+p.GetMax().ToString("00000")+"  "+p.GetFlag().ToString()+"  "+p.GetBenutzerLevel().ToString();
                ParameterTransferData changedParameter=new ParameterTransferData(
                    p.paraObj.Parameter_ID.ToString("00000") + " : " + stext,
                    writteValue
                    );
                // Unlike the other routines, the row is added only after the write has finished.
                ChangedParameters.Add(changedParameter);
                if (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WriteLongError)
                {
                    changedParameter.BackgroundColor=UIResources.IsEnabledColorLight;
                    string message = App.mDataCentral.GetLocalizedString("b_DataNotWritten") + "\n";
                    message += App.mDataCentral.GetLocalizedString("p_b_" + id) + ",  " + App.mDataCentral.GetLocalizedString("p_f_" + App.mDataCentral.cC.GetLastCommunicationError());
                    await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_TypError"), message, App.mDataCentral.GetLocalizedString("b_OK"));
                }
            }
        }
        IsVisibleButton = true;
    }
    /// <summary>
    /// Übertrag von Velledex-Parameter
    /// </summary>
    private async Task TransferVelledex(List<DAOParaRegister> toTransfer)
    {
        // id is shared across iterations and always reassigned before use, so each send and popup
        // names the current register.
        string id = "";
        string stext = "";
        string sendString = "";
        foreach (DAOParaRegister p in toTransfer)
        {
            if (p.GetParaTyp() == (int)Helpers.PARATYP.T_Text)
            {
                // A register marked for extended change goes in the "36" form with min, max and
                // user level; otherwise a changed register goes in the shorter "32" form.
                if (p.GetErwÄnderung())
                {
                    string t_String = p.GetNeuerText();
                    if (t_String == "") { t_String = ""; }
                    if (t_String.Length > 40) { t_String = t_String.Substring(0, 40); }
                    id = p.GetId().ToString();
                    // Left-pads the id to five digits, matching the "00000" format used elsewhere;
                    // e.g. 42 becomes "00042".
                    while (id.Length < 5) { id = "0" + id; }
                    int writeLength = t_String.Length % 4 == 0 ? t_String.Length : t_String.Length + (4 - t_String.Length % 4);
                    while (t_String.Length < writeLength) { t_String += '\x7'; }
                    stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                    INTError.InfoEintragen("§§ " + stext + ": neuerWert " + p.GetNeuerWert() + " neuerHexwert " + t_String);
                    sendString = App.mDataCentral.cC.KENNUNG + "36" + Helpers.Long2string(p.GetId()) + "st" + '\x7' + '\x7' + t_String +
                        Helpers.Long2string(p.GetMin()) + Helpers.Long2string(p.GetMax()) + Helpers.Long2string(p.GetBenutzerLevel());
                    ParameterTransferData changedParameter=new ParameterTransferData(stext + ": ", p.GetNeuerWert()+"");
                    ChangedParameters.Add(changedParameter);
                    // SendData reports success or failure; a failed write only recolours the row,
                    // and the loop goes on to the next register.
                    if (!await SendData(true, sendString, id))
                        changedParameter.BackgroundColor=UIResources.IsEnabledColorLight;
                    // The extended-change mark is cleared after the attempt whether or not the
                    // write succeeded.
                    p.SetErwÄnderung(false);
                }
                else
                {
                    // Without the extended mark, text goes only if the new text differs from the
                    // stored one, and is padded like in TransferParameter.
                    if (p.GetText() != p.GetNeuerText())
                    {
                        // Übertrag der veränderten Texte
                        string t_String = p.GetNeuerText();
                        if (t_String == "") t_String = "";
                        if (t_String.Length > 40) t_String = t_String.Substring(0, 40);
                        id = p.GetId().ToString();
                        while (id.Length < 5) { id = "0" + id; }
                        int writeLength = t_String.Length % 4 == 0 ? t_String.Length : t_String.Length + (4 - t_String.Length % 4);
                        while (t_String.Length < writeLength) { t_String += '\x7'; }
                        stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                        INTError.LogEintragen(stext + "§§: neuerWert " + p.GetNeuerWert() + " neuerTextt " + t_String);
                        sendString = App.mDataCentral.cC.KENNUNG + "32" + Helpers.Long2string(p.GetId()) + "st" + '\x7' + '\x7' + t_String;
                        ParameterTransferData changedParameter=new ParameterTransferData(stext + ": ", p.GetNeuerText());
                        ChangedParameters.Add(changedParameter);
                        if (!await SendData(false, sendString, id))
                            changedParameter.BackgroundColor=UIResources.IsEnabledColorLight;
                    }
                }
            }
            else
            {
                if (p.GetErwÄnderung())
                {
                    int writeValue = p.GetNeuerWert();
                    id = p.GetId().ToString();
                    while (id.Length < 5) { id = "0" + id; }
                    stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                    INTError.InfoEintragen("§§ " + stext + ": neuerWert " + p.GetNeuerWert() + " neuerHexwert " + writeValue);
                    // The numeric extended form writes a literal 1 in the user-level field instead
                    // of the register's own level.
                    sendString = App.mDataCentral.cC.KENNUNG + "36" + Helpers.Long2string(p.GetId()) + Helpers.Long2string(writeValue) +
                        Helpers.Long2string(p.GetMin()) + Helpers.Long2string(p.GetMax()) + Helpers.Long2string(1); 
                    ParameterTransferData changedParameter=new ParameterTransferData(stext + ": ", p.GetNeuerWert()+"");
                    ChangedParameters.Add(changedParameter);
                    if (!await SendData(true, sendString, id))
                        changedParameter.BackgroundColor=UIResources.IsEnabledColorLight;
                    p.SetErwÄnderung(false);
                }
                else
                {
                    // Non-extended numeric registers are sent only when the new value differs from
                    // the stored one.
                    if (p.GetWert() != p.GetNeuerWert())
                    {
                        int writeValue = p.GetNeuerWert();
                        id = p.GetId().ToString();
                        while (id.Length < 5) { id = "0" + id; }
                        stext = App.mDataCentral.GetLocalizedString("p_b_" + id);
                        INTError.LogEintragen(stext + "§§: neuerWert " + p.GetNeuerWert() + " neuerHexwert " + writeValue);
                        sendString = App.mDataCentral.cC.KENNUNG + "32" + Helpers.Long2string(p.GetId()) + Helpers.Long2string(writeValue);
                        int wert = p.GetNeuerWert();
                        string result = "";
                        ParameterTransferData changedParameter;
                        // For enumeration types the shown value is the formatting entry at the new
                        // value's index, not localized, e.g. "low/mid/high" with 2 shows "high".
                        if (p.GetParaTyp() == Helpers.PARATYP_AUFZAEHLUNG)
                        {
                            result = p.GetFormatierung().Split('/')[wert];
                            changedParameter=new ParameterTransferData(stext + ": ", result);
                            ChangedParameters.Add(changedParameter);                                       
                        }
                        else
                        {
                            changedParameter=new ParameterTransferData(stext+ ": ", result);
                            ChangedParameters.Add(changedParameter);
                        }      
                        if (!await SendData(false, sendString, id))
                            changedParameter.BackgroundColor=UIResources.IsEnabledColorLight;
                    }
                }
            }
        }
        IsVisibleButton = true;
    }
    /// <summary>
    /// SendData.
    /// Beide Transferarten Standard und erweitert werden versendet und auf eine Antwort gewartet.
    /// Zurückgegeben wird ob Daten versendet wurden oder nicht.
    /// </summary>
    private async Task<bool> SendData(bool erweitert, string SendString, string SendID)
    {
        // CompleteSendString is applied here, so callers pass the unfinished string.
        SendString = App.mDataCentral.cC.CompleteSendString(SendString);
        // erweitert selects the long-buffer state with WRITE_STANDARD for the extended form,
        // otherwise the short state with WRITE_PAR, the same pairs the other routines use.
        if (erweitert)
        {
            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WriteLongBuffSend);
            App.mDataCentral.cC.ParaStart(Helpers.PARASTATUS.WRITE_STANDARD, EnumFlowControl.WriteLongBuffSend, SendString);
            // Polls once a second with no retry limit; unlike TransferParameter there is no forced
            // timeout.
            while (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WriteLongBuffSend)
            {
                await Task.Delay(1000);
            }
        }
        else
        {
            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WriteShortSend);
            App.mDataCentral.cC.ParaStart(Helpers.PARASTATUS.WRITE_PAR, EnumFlowControl.WriteShortSend, SendString);
            while (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WriteShortSend)
            {
                await Task.Delay(1000);
            }
        }
        // Only WriteLongError counts as failure; any other state the flow ends in returns true.
        if (App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WriteLongError)
        {
            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_Error"), App.mDataCentral.GetLocalizedString("b_nicht geschrieben") + " " +
                                App.mDataCentral.GetLocalizedString("p_b_" + SendID) + ",  " + App.mDataCentral.GetLocalizedString("p_f_" + App.mDataCentral.cC.GetLastCommunicationError()),
                                App.mDataCentral.GetLocalizedString("b_OK"));
            return false;
        }
        return true;
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? n = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
}
/// <summary>
/// One row of the result list: description and value are fixed at construction, and only the
/// background colour changes later.
/// </summary>
public sealed class ParameterTransferData : INotifyPropertyChanged
{
    public string ParameterDescription { get; private set; }
    public string ParameterValue { get; private set; }

    private Color _backgroundColor;
    public Color BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            // Equal colours cause no change notification, so repeated failure marks do not
            // re-raise the event.
            if (value == _backgroundColor) return;
            _backgroundColor = value;
            OnPropertyChanged(nameof(BackgroundColor));
        }
    }

    public ParameterTransferData(string paraDecription, string paraValue)
    {
        // The field is set directly so the first comparison in the setter has a defined value; in
        // dark theme the property is then set to black, before any view is subscribed.
        _backgroundColor=Colors.White;
        ParameterDescription = paraDecription;
        ParameterValue = paraValue;
        if(Application.Current?.RequestedTheme==AppTheme.Dark)
        {
            BackgroundColor=Colors.Black;
        }
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? n = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
}
