/*
 * Code-behind for the parameter page. It creates a ParameterDataVM and disposes it when the page
 * unloads. After each size change it sets one column on Android, iOS or widths up to 720, and two
 * otherwise.
 */
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.Pages
{
    /// <summary>
    /// Parameter des Geräts: Gruppenübersicht, Bearbeiten und Senden
    /// </summary>
    public partial class ParameterData : ContentPage
    {
        private static readonly string TAG = "INTspector5MAUI.Pages.ParameterData";

        private ParameterDataVM viewModel;

        public ParameterData()
        {
            try
            {
                InitializeComponent();
                BindingContext = viewModel = new ParameterDataVM();
                SizeChanged += OnSizeChanged;
                ChangeSize();

                // Dispose runs on Unloaded, not on disappearing, so the view model stays alive
                // while the page is only covered.
                Unloaded += (_, __) => viewModel.Dispose();
            }
            catch (Exception exc)
            {
                INTError.ErrEintrag(TAG + ".ParameterData", exc);
            }
        }

        private void OnSizeChanged(object sender, EventArgs e) => ChangeSize();

        private void ChangeSize()
        {
            // Before the first layout Width is not positive, so Columns keeps its current value
            // until a real size arrives.
            if (Width <= 0) return;

            var platform = DeviceInfo.Platform;
            viewModel.Columns = (platform == DevicePlatform.Android || platform == DevicePlatform.iOS) ? 1
                              : Width <= 720d ? 1
                              : 2;
        }
    }
}
