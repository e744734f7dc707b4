using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Syncfusion.Licensing;

using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.Classes;

namespace INTspector5MAUI;

public partial class App : Application
{
}
