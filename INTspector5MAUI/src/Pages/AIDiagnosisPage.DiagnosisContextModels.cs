/*
 * Adds a private, sealed type nested in the page; it holds no fields and no behavior.
 */
using Microsoft.Extensions.DependencyInjection;
using INTspector5MAUI.Models;
using INTspector5MAUI.ViewModels;
using Syncfusion.Maui.Charts;

namespace INTspector5MAUI.Pages;

public partial class AIDiagnosisPage : ContentPage
{
    private sealed class DiagnosisContext
    {
        /// <summary>
        /// Takes no arguments and does nothing, so a new instance carries no state.
        /// </summary>
        public DiagnosisContext() { }
    }
}
