/*
 * Startup applies a saved language culture, saves the current culture back, registers licenses,
 * then builds the shell page.
 */
using Syncfusion.Licensing;

namespace INTspector5MAUI;

public partial class App : Application
{
	public App()
	{
		if (Preferences.Default.ContainsKey("Language"))
			    System.Globalization.CultureInfo.CurrentCulture= new System.Globalization.CultureInfo(Preferences.Default.Get("Language","en"));
		// Saved off the UI thread, keeping only the first five characters of the culture name.
		Task.Run(()=>Preferences.Set("Language",System.Globalization.CultureInfo.CurrentCulture.ToString().Substring(0,5)));
		SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY_1");
		SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY_2");
		InitializeComponent();
        

		MainPage = new AppShell();
	}
}
