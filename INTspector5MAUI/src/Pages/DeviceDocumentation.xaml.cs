/*
 * Binds the page to a DeviceDocumentationVM and sets its Columns count from the platform and page
 * width, recomputing it on every size change. While the page is shown, it makes the flyout menu's
 * list view visible and subscribes the view model to app theme changes; OnDisappearing undoes
 * both, so the two overrides must stay paired. Exceptions are logged through INTError, not
 * rethrown.
 */
using System;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages
{
    public partial class DeviceDocumentation : ContentPage
    {
        DeviceDocumentationVM viewModel = null;

        GridItemsLayout _grid;
        IDispatcherTimer _blinkTimer;
        private static readonly string TAG = typeof(DeviceDocumentation).Name;

        public DeviceDocumentation()
        {
            try
            {
                InitializeComponent();
                BindingContext = viewModel = new DeviceDocumentationVM();
                SetUp();
                SizeChanged += OnSizeChanged;
                // Sets Columns once before any SizeChanged event fires.
                ChangeSize();
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".DeviceDocumentation", e);
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            ChangeSize();
        }

        private void ChangeSize()
        {
            // Phones and tablets always get 1 column; elsewhere a width of 700 gives 1 and 900
            // gives 2, and an unmeasured width of -1 also gives 1.
            int i = (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS) ?
                                1 : Width <= 720 ? 1 : 2;
            viewModel.Columns = i;
        }

        private void SetUp()
        {


        }

        protected override void OnAppearing()
        {
            try
            {
                // Recreates the view model only if the constructor failed before assigning it.
                if (viewModel == null)
                {
                    BindingContext = viewModel = new DeviceDocumentationVM();      
                }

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
                // Removes the handler added in OnAppearing so the view model gets no theme events
                // while the page is hidden.
                Application.Current.RequestedThemeChanged -= viewModel.OnAppThemeChanged;
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnDisappearing", ex);
            }
        }
    }
}
