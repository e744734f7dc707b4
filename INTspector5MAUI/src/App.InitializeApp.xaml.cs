/*
 * Starts the app: CreateWindow calls InitializeApp, which runs a fixed sequence of setup steps
 * (connection flag, toolkit services, database, server service, USB registration, file cleanup)
 * and reports success. Any exception puts an error page in MainPage and returns false, and
 * CreateWindow then shows that page instead of the shell.
 */
namespace INTspector5MAUI;

public partial class App : Application
{
	public static System.Threading.CancellationTokenSource appMainCancelationTokenSource = new CancellationTokenSource();
	public static int appBackGroundLockCounter = 0;

	public App()
	{
		this.InitializeComponent();
	}

	protected override Window CreateWindow(IActivationState activationState)
	{
		// On failure, MainPage already holds the ExceptionGenericPage set in the catch, so the new
		// window shows the error.
		if(!InitializeApp())
			return new Window(MainPage);
		return new Window(new AppShell());
	}
	public static bool InitializeApp()
	{

		try
		{
			// The value is discarded; only the property access itself is needed.
			_ = TabStyles.AppColor;
			BluetoothConnector.IsConnected = false;
			CommunityToolkit.Maui.Core.Platform.CommunityToolkitMauiPlatformServices.Register();
			VMCommunication.mainMauiWindow = null;

			// Must run before ServerService.Init, which receives this database instance.
			LibDataService.DataBaseService.intspectorDB.Init(LibDataService.SecureStorageService.idxDB, System.IO.Path.Combine(AppConfig.AppPath, "INTspector5.db3"));
			
			ServerService.Init(LibDataService.DataBaseService.intspectorDB, AppConfig.AppPath);

			new LibUSBDevice.UsbService().RegisterDevice();

			LibDataService.AppFileStorage.ValidateFileStorage();
			LibDataService.FileService.deleteTempFiles();
			LibDataService.SecureStorageService.intspector5DB.checkDBExportLocation();
			return true;
		}
		catch (Exception ex)
		{
			if (LibDataService.SecureStorageService.isladeMaster)
			{
				App.Current!.MainPage = new ExceptionGenericPage(ex);
				return false;
			}
			else
			{
				App.Current!.MainPage = new ExceptionGenericPage(ex);
				return false;
			}
		}
	}
	protected override void OnStart()
	{
		base.OnStart();
	}
	protected override void OnResume()
	{
		base.OnResume();
	}

	protected override void OnSleep()
	{
		base.OnSleep();
	}

	private sealed class LocalState
	{
		public LocalState()
		{
		}
	}
}
