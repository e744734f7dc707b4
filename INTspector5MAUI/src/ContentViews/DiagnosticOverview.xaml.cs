/*
 * MAUI content view whose layout comes entirely from its XAML.
 */
using Microsoft.Maui.Controls;

namespace INTspector5MAUI.ContentViews;

public partial class DiagnosticOverview : ContentView
{
    public DiagnosticOverview()
    {
        // Loads the paired XAML markup; named elements are null before this.
        InitializeComponent();
    }
}
