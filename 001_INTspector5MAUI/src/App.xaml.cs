using Microsoft.Maui.Controls;
using System.Runtime.InteropServices.JavaScript;
using INTspector5MAUI.Constants;
using INTspector5MAUI.Interface;
using INTspector5MAUI.Model;
using INTspector5MAUI.Services;
using INTspector5MAUI.Pages.ContentPages.BluetoothPages;

namespace INTspector5MAUI
{
    public partial class App : Application 
    {
        private sealed partial class CallbackState
        {
            public CallbackState()
            {
            }
        }
    }
}
