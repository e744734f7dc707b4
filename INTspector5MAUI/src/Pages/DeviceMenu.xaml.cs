/*
 * Code-behind for the device menu page. It creates a DeviceMenuVM for the chosen menu, and on
 * every size change it sets the column count: always 1 on Android and iOS, and on other platforms
 * 1 up to 720 units of width, 2 above. Theme-change notifications reach the view model only while
 * the page is shown.
 */
using INTspector5MAUI.ViewModels;
using INTspector5MAUI.Helpers;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages;

/// <summary>
/// Menü des aktiven Geräts (DeviceMenu) und seine Untermenüs (DiagnoseMenu, ParameterMenu)
/// </summary>
public partial class DeviceMenu : ContentPage
{
    private static readonly string TAG = "INTspector5MAUI.Pages.DeviceMenu";
    private DeviceMenuVM viewModel;

    /// <summary>
    /// Without an argument the page opens the top-level device menu.
    /// </summary>
    public DeviceMenu() : this(EnumPages.DeviceMenu)
    {
    }

    public DeviceMenu(EnumPages menu)
    {
        try
        {
            InitializeComponent();

            this.BindingContext = viewModel = new DeviceMenuVM(menu);

            this.SizeChanged += OnSizeChanged;
            // Runs once before layout, when Width is not yet positive, so other platforms start
            // with one column until SizeChanged reports the real width.
            ChangeSize();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DeviceMenu", ex);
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
        else
        {
            columns = (this.Width <= 720) ? 1 : 2;
        }

        viewModel.Columns = columns;
    }

    protected override void OnAppearing()
    {
        try
        {
            // Subscribing here and unsubscribing in OnDisappearing keeps exactly one handler per
            // visible period, however often the page reappears.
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
            Application.Current.RequestedThemeChanged -= viewModel.OnAppThemeChanged;

            base.OnDisappearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnDisappearing", ex);
        }
    }
}
