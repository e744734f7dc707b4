/*
 * Code-behind for a MAUI content view; its constructor only loads the XAML-defined layout.
 */
namespace INTspector5MAUI.ContentViews;

public partial class ParameterOverview : ContentView
{
	public ParameterOverview()
	{
		InitializeComponent();
	}
}
