/*
 * Declares a private, sealed ScopeState type nested inside App, with a parameterless constructor
 * that does nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Licensing;
using Microsoft.Maui.Storage;
using INTspector5MAUI.Services.Workflow;
using INTspector5MAUI.Services.SensorSoftLogger;

namespace INTspector5MAUI
{
    [WinRT.WinRTExposedType(typeof(global::WinRT.DRASATOR_INTspectorVtableClasses.INTspector5MAUI_Pages_PopupPages_PopupSensortypeWinRTTypeDetails))]
    public partial class App : Application
    {
        private sealed partial class ScopeState
        {
            /// <summary>
            /// The constructor body is empty, so creating a ScopeState runs no setup code.
            /// </summary>
            public ScopeState()
            {
            }
        }
    }
}
