/*
 * Sets up the data layer at startup, then opens the first window on the login page.
 */
namespace INTspector5MAUI;

public partial class App : Application
{
    public App()
    {
        // Runs before InitializeComponent, so the data layer is set up before the XAML loads.
        DataLayer.Init();
        InitializeComponent();
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new LoginPageContentPage());
    }
}
