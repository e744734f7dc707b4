/*
 * Popup page that binds its XAML to a view model built from a device serial number, and stays open
 * when the area outside it is tapped.
 */
using Mopups.Pages;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.ViewModels;

namespace INTspector5MAUI.Pages.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VelledexDevices : PopupPage
    {
        //Context
        private VelledexDevicesViewModel viewModel;

        private CancellationTokenSource _cts;
        private bool _updating = false;

        public VelledexDevices(string serialNumber)
        {
            InitializeComponent();
            // The same instance is kept in a field, so code-behind can reach the object the XAML
            // binds to.
            BindingContext = viewModel = new VelledexDevicesViewModel(serialNumber);
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
