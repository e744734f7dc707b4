/*
 * Code-behind for a MAUI content view whose constructor only loads its XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace INTspector5MAUI.ContentViews
{
    public partial class DiagnosticView : ContentView
    {
        public DiagnosticView()
        {
            // Creates the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
