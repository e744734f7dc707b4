/*
 * Declares the MAUI application class, which holds a private sealed nested CallbackState type with
 * an empty constructor.
 */
using Microsoft.Maui.Controls;
using System.Runtime.InteropServices.JavaScript;
using INTspector5MAUI.Services;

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
