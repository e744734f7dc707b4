using Microsoft.Maui.Controls;
using System.Net.Mail;
using Color = Microsoft.Maui.Graphics.Color;
using Application = Microsoft.Maui.Controls.Application;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Extensions;
using Syncfusion.Licensing;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using CommunityToolkit.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Hosting;
#if WINDOWS
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Dispatching;
using WinRT.Interop;
#else
using System.Runtime.InteropServices.JavaScript;
#endif

namespace INTspector5MAUI;

public partial class App : Application
{
    private sealed partial class dt
    {
    }
}
