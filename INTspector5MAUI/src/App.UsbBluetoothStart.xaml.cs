/*
 * Sets up the app at startup: the constructor registers the Syncfusion license, loads the XAML,
 * and builds one database service and one protocol service that are handed to both the USB and
 * Bluetooth services before each is registered with ServiceHelper; CreateWindow then opens
 * AppShell.
 */
using INTspector5MAUI.Services.BluetoothServices;
using INTspector5MAUI.Services.UsbServices;
using INTspector5MAUI.Core.Storage;
using CommunityToolkit.Maui;
using Syncfusion.Licensing;

namespace INTspector5MAUI;

public partial class App : Application
{
    public App()
    {
        // Initialize Syncfusion licensing
        SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
        InitializeComponent();

        // Create and register services
        var databaseService = new DatabaseService();
        var dataProtocol = new DataProtocolService();

        // Register UsbService as singleton
        var usbService = new UsbService(dataProtocol, databaseService);
        ServiceHelper.RegisterService(usbService);

        // Register BluetoothService as singleton
        var bluetoothService = new BluetoothService(dataProtocol, databaseService);
        ServiceHelper.RegisterService(bluetoothService);
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new AppShell());
    }

    private sealed partial class LocalState
    {
        public LocalState()
        {
        }
    }
}
