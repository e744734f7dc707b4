/*
 * Constructs the view by loading its XAML-defined layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using INTspector5MAUI.Converters; 

namespace INTspector5MAUI.ContentViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ParameterView : ContentView
{
	public ParameterView()
	{
        // Builds the XAML-declared child elements; without this call the view shows nothing.
        InitializeComponent();
    }
}
