using Mopups.Services;
using Syncfusion.Licensing;
using INTspector5MAUI.MongoDB.INTspector5_W_ENVI_V2;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.Pages.WaterCalculatorPages;
using INTspector5MAUI.Resx;
using INTspector5MAUI.SQLite;

namespace INTspector5MAUI
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
    }
}
