using INTspector5MAUI.Pages;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI
{
    /// <summary>
    /// Die Hauptseite der App: links das Menü (FlyoutMenuPage), rechts die Seiten der Jobs in einer NavigationPage,
    /// deren Navigation die App als App.Navigation hält. Die erste Seite der NavigationPage ist ebenfalls das Menü.
    /// </summary>
    public class AppShell : FlyoutPage
    {
        private static readonly string TAG = "INTspector5MAUI.AppShell";

        public AppShell()
        {
            try
            {
                // Menu and navigation root are two separate FlyoutMenuPage instances, because one
                // element cannot have two parents.
                Flyout = new FlyoutMenuPage();

                NavigationPage navigationPage = new NavigationPage(new FlyoutMenuPage());
                Detail = navigationPage;

                // Set only if construction gets this far. Otherwise App.Navigation keeps its
                // previous value.
                App.Navigation = navigationPage.Navigation;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AppShell", ex);
            }
        }
    }
}
