/*
 * A page whose binding context is a DemodataSelectionKSBVM; on construction and on every size
 * change it sets the view model's column count from platform and width. While shown, it sets the
 * flyout menu's IsVisibleListView to true and subscribes the view model to app theme changes,
 * reversing both when hidden. Exceptions in the constructor and lifecycle methods are logged
 * through INTError.ErrEintrag with TAG plus the method name rather than rethrown.
 */
namespace INTspector5MAUI.Pages;

using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Misc;

public partial class DemodataSelectionDRASATOR : ContentPage
{
    DemodataSelectionKSBVM viewModel;
    private static readonly string TAG = "INTspector5MAUI.Pages.DemodataSelectionDRASATOR";

    public DemodataSelectionDRASATOR()
    {
        try
        {
            InitializeComponent();

            if (viewModel == null)
                BindingContext = viewModel = new DemodataSelectionKSBVM();

            SizeChanged += OnSizeChanged;
            // Width can still be -1 before the first layout, which on desktop gives one column
            // until SizeChanged fires.
            ChangeSize();


        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".DemodataSelectionDRASATOR", ex);
        }


    }

    void OnSizeChanged(object sender, EventArgs e)
    {
        ChangeSize();
    }

    void ChangeSize()
    {
        int columns;

        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
        {
            columns = 1;
        }
        else
        {
            // For example, a width of 1024 gives two columns, while exactly 720 gives one.
            columns = (Width <= 720) ? 1 : 2;
        }

        viewModel.Columns = columns;
    }



    protected override void OnAppearing()
    {
        try
        {
            App.mDataCentral.cC.ResetAllTimers();

            if (viewModel == null)
                BindingContext = viewModel = new DemodataSelectionKSBVM();

            FlyoutMenuPage.viewModel.IsVisibleListView = true;

            Microsoft.Maui.Controls.Application.Current.RequestedThemeChanged += viewModel.OnAppThemeChanged;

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

            // Removing the handler added in OnAppearing keeps repeated appearances from stacking
            // duplicate theme subscriptions.
            Microsoft.Maui.Controls.Application.Current.RequestedThemeChanged -= viewModel.OnAppThemeChanged;

            base.OnDisappearing();
        }
        catch (Exception ex)
        {
            INTError.ErrEintrag(TAG + ".OnDisappearing", ex);
        }

    }
}
