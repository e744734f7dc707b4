/*
 * Code-behind for choosing a device type without a connected device. It lays out the selection in
 * 1 or 2 columns by platform and width, like the device menu. When the page appears it resets idle
 * timers and shows the list in the shared static FlyoutMenuPage view model, and when it disappears
 * it hides the list. Theme-change notifications reach its view model only while the page is shown.
 */
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages;

/// <summary>
/// Auswahl eines Gerätetyps aus der Datenbank (ohne angeschlossenes Gerät)
/// </summary>
public partial class DeviceSelection : ContentPage
{
    private static readonly string TAG = "INTspector5MAUI.Pages.DeviceSelection";
    private DeviceSelectionVM viewModel;

    public DeviceSelection()
    {
        try
        {
            InitializeComponent();

            // The view model is also recreated in OnAppearing if it is still null there, e.g. when
            // the constructor failed before this line.
            if (viewModel == null)
                this.BindingContext = viewModel = new DeviceSelectionVM();

            this.SizeChanged += OnSizeChanged;
            ChangeSize();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeviceSelection", ex);
        }
    }

    private void OnSizeChanged(object sender, EventArgs e)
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
            // Up to 720 units one column, wider two; before the first layout Width is not
            // positive, giving one column.
            columns = (this.Width <= 720) ? 1 : 2;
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
                this.BindingContext = viewModel = new DeviceSelectionVM();

            // Relies on FlyoutMenuPage having created its static view model. An exception here
            // skips the theme subscription and base.OnAppearing because they follow in the same
            // try block.
            FlyoutMenuPage.viewModel.IsVisibleListView = true;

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
