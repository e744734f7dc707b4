/*
 * Declares a P/Invoke entry into the Windows App SDK runtime library, so managed code can call its
 * EnsureIsLoaded export and get back an integer result.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal static class NativeMethods
    {
#pragma warning disable CA1060 // If the type is to be a public type, declare all of its public methods correctly.
        [DllImport("Microsoft.WindowsAppRuntime.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int WindowsAppRuntime_EnsureIsLoaded();
#pragma warning restore CA1060 // If the type is to be a public type, declare all of its public methods correctly.
    }
}
