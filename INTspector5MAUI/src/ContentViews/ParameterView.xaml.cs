/*
 * Code-behind for a MAUI content view whose layout comes from its XAML.
 */
using Microsoft.Maui.Controls;

namespace INTspector5MAUI.ContentViews;

public partial class ParameterView : ContentView
{
    public ParameterView()
    {
        // Builds the XAML-declared children; named elements stay null until this runs.
        InitializeComponent();
    }
}
