/*
 * Mopups popup page whose XAML bindings resolve against the device view model passed to its
 * constructor.
 */
using INTspector5MAUI.ViewModels;
using Mopups.Pages;


namespace INTspector5MAUI.Pages.PopupPages;

public partial class PopupSensortype : PopupPage
{
	public PopupSensortype(DeviceViewModel vm)
	{
		InitializeComponent();
        BindingContext = vm;
    }
}
