using INTspector5MAUI.ViewModels;

namespace INTspector5MAUI.Pages;

/// <summary>
/// Full-page view that hosts the AI-powered diagnosis chat interface.
/// </summary>
public partial class AIDiagnosisPage : ContentPage
{
    public AIDiagnosisPage()
    {
        InitializeComponent();
        // Set after InitializeComponent, so the bindings resolve against existing controls.
        BindingContext = new AIDiagnosisViewModel();
    }
}
