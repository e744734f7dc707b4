using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages;

/// <summary>
/// Das Menü der App (Flyout der AppShell und erste Seite ihrer NavigationPage)
/// </summary>
public partial class FlyoutMenuPage : ContentPage
{
    private static readonly string TAG = "INTspector5MAUI.Pages.FlyoutMenuPage";

    /// <summary>
    /// Static so other pages, such as DeviceSelection, can toggle IsVisibleListView. The first page
    /// instance creates it and later instances reuse it.
    /// </summary>
    public static FlyoutMenuVM viewModel;

    public FlyoutMenuPage()
    {
        try
        {
            InitializeComponent();

            // Only created when absent, so a new menu page keeps the existing menu state.
            if (viewModel == null)
                viewModel = new FlyoutMenuVM();

            this.BindingContext = viewModel;
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".FlyoutMenuPage", ex);
        }
    }

    protected override void OnAppearing()
    {
        try
        {
            // zurück auf der Startseite: die Einträge des Menüs sind wieder wählbar
            viewModel.IsVisibleListView = true;

            base.OnAppearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnAppearing", ex);
        }
    }
}
