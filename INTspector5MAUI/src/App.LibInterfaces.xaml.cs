using Mopups.Pages;
using INTspector5MAUI;
using INTspector5Lib.Interfaces;
using Plugin.BLE;

namespace INTspector5MAUI;

public partial class App : Application
{
    private sealed partial class ds
    {
    }
}
