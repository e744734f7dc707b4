using INTspector5MAUI.ViewModels;
using CommunityToolkit.Maui.Views;
using Mopups.Pages;
using XamarinCommunityToolkit.PCL.Pages.PopupPages;
using XamarinDatalayerPCL.Repositories;


namespace INTspector5MAUI.Pages.PopupPages;

public partial class PopupSensortype : MopupPage
{
	public PopupSensortype(DeviceViewModel vm)
	{
		InitializeComponent();
        BindingContext = vm;
    }
}
