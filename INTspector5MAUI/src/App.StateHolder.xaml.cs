using INTspector5MAUI.Models;
using INTspector5MAUI.Resources.Strings;
using Plugin.BLE;
using Windows.Devices.Usb;
using Windows.UI.Input.Inking;

namespace INTspector5MAUI
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public partial class App : Application
    {
        private sealed partial class StateHolder
        {
        }
    }
}
