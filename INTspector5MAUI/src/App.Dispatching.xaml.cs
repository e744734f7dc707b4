/*
 * Adds to the partial App class a private nested type whose only shown member is an empty
 * constructor.
 */
using XamarinDatalayerPCL;
using SQLite;
using Microsoft.UI.Dispatching;
using System.Runtime.CompilerServices;

namespace INTspector5MAUI;

public partial class App : Application
{
    private sealed partial class dr
    {
        /// <summary>
        /// Takes no arguments and runs no setup of its own.
        /// </summary>
        public dr()
        {
        }
    }
}
