using Mopups.Interfaces;
using Microsoft.Extensions.DependencyInjection;

#if ANDROID
using AndroidX.Core.View;
#elif IOS
using UIKit;
#endif

namespace INTspector5MAUI
{
    public partial class App : Application
    {
        // Holt den Popup-Navigationsdienst aus der DI oder nimmt die Standardinstanz
        private static IPopupNavigation GetPopupNav()
        {
            var services = IPlatformApplication.Current?.Services;
            return services?.GetService<IPopupNavigation>()
                   ?? Mopups.Services.MopupService.Instance;   // Fallback, ohne DI
        }

        protected override Window CreateWindow(IActivationState? activationState)
        {
            var window = base.CreateWindow(activationState);
#if IOS
            window.Page.Loaded += (_, __) =>
{
    var scene = UIApplication.SharedApplication.ConnectedScenes
                  .OfType<UIWindowScene>()
                  .FirstOrDefault();
    if (scene?.StatusBarManager is { } mgr)
        UIApplication.SharedApplication.SetStatusBarStyle(UIStatusBarStyle.LightContent, false);
}; 
#endif
#if ANDROID
            // Statusleiste-Text auf Weiß stellen
            window.Page.Loaded += (_, __) =>
            {
                var activity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
                var win      = activity?.Window;
                if (win is not null)
                {
                    var ctrl = WindowCompat.GetInsetsController(win, win.DecorView);
                    if (ctrl is not null)
                        ctrl.AppearanceLightStatusBars = false;   // false = Weiß
                }
            };
#endif
#if WINDOWS
            window.Created += (s, e) =>
            {
                var mauiWin = (Window)s;

                // Nativen Window-Handle holen (Windows)
                var hwnd = ((Microsoft.Maui.MauiWinUIWindow)mauiWin.Handler.PlatformView).WindowHandle;

                // Größe aus deinen gespeicherten Einstellungen (Umrechnung DIPs->Pixel)
                var helper = new Helpers.WindowsServiceHelpers.WindowHelper();
                int newW = helper.ConvertToPixels(Services.DataService.Logic.DialogSettings.Width, hwnd);
                int newH = helper.ConvertToPixels(Services.DataService.Logic.DialogSettings.Height, hwnd);
            

                // Fenstergröße setzen:
                var _appWindow = ((Microsoft.Maui.MauiWinUIWindow)mauiWin.Handler.PlatformView).AppWindow;
                _appWindow?.ResizeClient(new Windows.Graphics.SizeInt32(newW, newH));
            };
#endif
            var loginPageModel = IPlatformApplication.Current.Services.GetService<LoginPageModel>();
            window.Page = new LoginPage(loginPageModel); // dein Startpunkt

            return window;
        }

    }
}
