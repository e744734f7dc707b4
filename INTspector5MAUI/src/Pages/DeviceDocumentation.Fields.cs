namespace INTspector5MAUI.Pages;

/// <summary>
/// Felder der Elemente, die InitializeComponent mit Namen anlegt
/// </summary>
public partial class DeviceDocumentation : ContentPage
{
    private DeviceDocumentation DeviceDocumentationPage;
    private CheckBox checkBox1;
    private CheckBox checkBox2;

    private sealed partial class TopLedTemplate
    {
        /// <summary>
        /// Points to the page, so template bindings can reach the page's BindingContext rather than
        /// the item's.
        /// </summary>
        internal DeviceDocumentation root;
    }
}
