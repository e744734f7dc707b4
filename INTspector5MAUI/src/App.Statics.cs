using INTspector5MAUI.Interfaces;
using INTspector5MAUI.Pages.Updater;
using INTspector5MAUI.Services;
using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI;

/// <summary>
/// Die statischen Mitglieder der App, über die Seiten, ViewModels und Helfer die Datenschicht,
/// die Navigation und die Voreinstellungen erreichen.
/// </summary>
public partial class App : Application
{
    private static readonly string TAG = "INTspector5MAUI.App";

    #region Voreinstellungen
    /// <summary>
    /// Schlüssel der Einstellung für die App-Variante
    /// </summary>
    public const string keyVariante = "Variante";
    /// <summary>
    /// Schlüssel der Einstellung für die erweiterte Datenverwaltung
    /// </summary>
    public const string keyIsExtendedDatamanagement = "IsExtendedDatamanagement";

    public const int VarianteDefault = Helpers.Variante.Standard;
    public const bool IsExtendedDatamanagementActiveDefault = false;
    /// <summary>
    /// true = Sortierung nach Gerätename, false = nach Artikelnummer
    /// </summary>
    public const bool SortierDefault = true;
    /// <summary>
    /// 0 = Endkunde
    /// </summary>
    public const int AccessLevelDefault = 0;
    public const string LanguageDefault = "en";
    /// <summary>
    /// 0 = °C, 1 = °F
    /// </summary>
    public const int EinheitDefault = 0;
    /// <summary>
    /// Schlüssel der Einstellung für die Adresse des Servers der KI-Chatdienste; leer = ihre festen Adressen
    /// </summary>
    public const string keyAIServerAddress = "AIServerAddress";
    public const string AIServerAddressDefault = "";

    /// <summary>
    /// Adresse eines KI-Chatdienstes: seine feste Adresse, oder derselbe Pfad auf dem Server der Einstellung AIServerAddress
    /// </summary>
    public static string GetAIServiceAddress(string fixedAddress)
    {
        string server = Preferences.Get(keyAIServerAddress, AIServerAddressDefault);
        // An empty or whitespace-only setting keeps every service on its fixed address.
        if (string.IsNullOrWhiteSpace(server))
            return fixedAddress;
        // The slash added at the end keeps the server's last segment, and trimming the leading
        // slash stops the path replacing it. For example, server ".../api" and fixed path
        // "/v1/chat" give ".../api/v1/chat".
        return new Uri(new Uri(server.TrimEnd('/') + "/"), new Uri(fixedAddress).AbsolutePath.TrimStart('/')).ToString();
    }
    #endregion

    #region Dienste der Plattform
    public static ISQLConnectionService SQLConnectionService = new Services.SQLConnectionService();
    public static IFileHelperService FileHelperService = new Services.FileHelperService();
    public static ISaveFileExternal SaveFileExternal = new SaveFileExternalDesktop();
    public static CommService Comm = new CommService();
    /// <summary>
    /// USB-Adapter des Geräts; auf dem Desktop ist keiner angeschlossen
    /// </summary>
    public static USB.Core.IUSBDevice USBDeviceAdapter;

    /// <summary>
    /// Von der Plattform gerufen, wenn ein USB-Adapter angesteckt wird: die Datenschicht spricht über ihn mit 4800 Baud
    /// mit dem Gerät; die Warteseite öffnet das Gerätemenü, sobald das Gerät erkannt ist
    /// </summary>
    public static async Task USBDeviceAttached(USB.Core.IUSBDevice device)
    {
        try
        {
            USBDeviceAdapter = device;
            new USB.Core.Events.DeviceConnectionEventArgs(device);
            mDataCentral.Offset = 0;
            mDataCentral.Init();
            mDataCentral.SetConnectTyp(XamarinDatalayerPCL.Enums.EnumConnectTyp.USB);
            mDataCentral.SetIConn(new USB.Core.CommUSB(device, mDataCentral));
            DataCentral.comm.USBConnect(4800);
            // Needs App.Navigation, which AppShell sets. Until then the push fails and the failure
            // is logged.
            await Navigation.PushAsync(new Pages.Wait());
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".USBDeviceAttached", ex);
        }
    }

    /// <summary>
    /// Von der Plattform gerufen, wenn der USB-Adapter abgezogen wird: die Verbindung wird getrennt, kein Adapter ist mehr da
    /// </summary>
    public static void USBDeviceDetached()
    {
        try
        {
            USBDeviceAdapter.Disconnect();
            // The name is read before the field is cleared.
            DependencyService.Get<IMessage>().ShortAlert(USBDeviceAdapter.Name + " disconnected");
            USBDeviceAdapter = null;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".USBDeviceDetached", ex);
        }
    }
    #endregion

    #region Datenschicht
    private static DataCentral _mDataCentral;
    /// <summary>
    /// Die Datenzentrale der App, beim ersten Zugriff mit den Einstellungen und den Diensten der App angelegt
    /// </summary>
    public static DataCentral mDataCentral
    {
        get
        {
            if (_mDataCentral == null)
            {
                try
                {
                    // "AccessLevel" and "Language" are literal keys. Language falls back to "en",
                    // the same default the constructor uses.
                    _mDataCentral = new DataCentral(Preferences.Get(keyVariante, VarianteDefault),
                                                    Preferences.Get("AccessLevel", AccessLevelDefault),
                                                    "",
                                                    Preferences.Get("Language", LanguageDefault),
                                                    SQLConnectionService,
                                                    FileHelperService);
                    // fh is filled only by a successful creation here, so it stays null until
                    // mDataCentral has been read once.
                    fh = DataCentral.fh;
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".mDataCentral", ex);
                }
            }
            return _mDataCentral;
        }
    }

    /// <summary>
    /// Dateihelfer der Datenschicht (Datenordner der App)
    /// </summary>
    public static FileHelper fh;

    /// <summary>
    /// Daten des Updaters
    /// </summary>
    public static UpdaterInfo UpInfo = new UpdaterInfo();
    #endregion

    #region Navigation
    /// <summary>
    /// Navigation der Seiten (NavigationPage der AppShell)
    /// </summary>
    public static INavigation Navigation;
    #endregion

    /// <summary>
    /// Löscht die vom Dateiauswahldialog zwischengespeicherten Dateien
    /// </summary>
    public static void DeleteFile()
    {
        try
        {
            if (Directory.Exists(FileSystem.CacheDirectory))
            {
                foreach (string file in Directory.GetFiles(FileSystem.CacheDirectory))
                {
                    File.Delete(file);
                }
            }
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeleteFile", ex);
        }
    }
}
