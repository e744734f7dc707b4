/*
 * Contract for view models that expose four tappable targets: Home, Help, About and
 * Datamanagement. Each target pairs an enable flag with a Command for page bindings.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

namespace INTspector5MAUI.Interfaces
{
    interface IViewModel
    {
        bool IsEnbTappedHome { get; set; }
        Command CmdTappedHome { get; set; }

        bool IsEnbTappedHelp { get; set; }
        Command CmdTappedHelp { get; set; }

        bool IsEnbTappedAbout { get; set; }
        Command CmdTappedAbout { get; set; }

        bool IsEnbTappedDatamanagement { get; set; }
        Command CmdTappedDatamanagement { get; set; }
    }
}
