/*
 * Code-behind for the demo data selection page. The constructor hides the sort controls for one
 * variant, binds a new view model, and keeps its column count in step with platform and page
 * width. OnAppearing and OnDisappearing toggle the flyout list view and add or remove the view
 * model's theme-change handler. Every exception is logged with TAG plus the method name and is not
 * rethrown.
 */
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages;

public partial class DemodataSelection : ContentPage
{
    private static readonly string TAG = "INTspector5MAUI.Pages.DemodataSelection";
    private INTspector5MAUI.ViewModels.DemodataSelectionVM viewModel;
    private GridItemsLayout _grid;

    public DemodataSelection()
    {
        try
        {
            InitializeComponent();

            // With the DRASATOR variant, the sort label and its control are hidden.
            if (Preferences.Get(App.keyVariante, App.VarianteDefault) == Helpers.Variante.DRASATOR)
            {
                lSortDemoData.IsVisible = false;
                sSortDemoData.IsVisible = false;
            }

            if (viewModel == null)
                this.BindingContext = viewModel = new INTspector5MAUI.ViewModels.DemodataSelectionVM();

            this.SizeChanged += OnSizeChanged;
            // Sets Columns once before any SizeChanged fires; MAUI reports Width as -1 before
            // layout, so desktop starts at one column.
            ChangeSize();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".InitializeComponent", ex);
        }
    }

    private void OnSizeChanged(object? sender, EventArgs e)
    {
        ChangeSize();
    }

    private void ChangeSize()
    {
        int columns;

        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
        {
            columns = 1;
        }
        else // WINUI
        {
            // Example: a width of 720 gives one column, and 721 gives two.
            if (this.Width <= 720)
            {
                // Panel zeigt 1 Module nebeneinander
                columns = 1;
            }
            else
            {
                // Panel zeigt 2 Module nebeneinander
                columns = 2;
            }
        }

        viewModel.Columns = columns;
    }

    protected override void OnAppearing()
    {
        try
        {
            // reset aller Timer die zu lange untätig sind
            App.mDataCentral.cC.ResetAllTimers();

            if (viewModel == null)
                this.BindingContext = viewModel = new INTspector5MAUI.ViewModels.DemodataSelectionVM();

            FlyoutMenuPage.viewModel.IsVisibleListView = true;

            // Subscribed on every appearance; OnDisappearing removes it, so returning to the page
            // does not register the handler twice.
            Application.Current.RequestedThemeChanged += viewModel.OnAppThemeChanged;

            base.OnAppearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnAppearing", ex);
        }
    }

    protected override void OnDisappearing()
    {
        try
        {
            FlyoutMenuPage.viewModel.IsVisibleListView = false;
            Application.Current.RequestedThemeChanged -= viewModel.OnAppThemeChanged;

            base.OnDisappearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnDisappearing", ex);
        }
    }
}
