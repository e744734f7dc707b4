using System;


using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


using XamarinDatalayerPCL;


using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.Updater;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Services;
using INTspector5MAUI.ContentViews;


#if ANDROID
using Android.Hardware.Usb;
using INTspector5MAUI.Platforms.Android;
#endif

namespace INTspector5MAUI.Pages.Updater;

public partial class UpdaterStartSeite : ContentPage
{
    public UpdaterStartSeite()
    {
        InitializeComponent();
        // die Titelleiste des Updaters: ⌂; ? und 🖫 behandelt die Seite nicht
        NavigationPage.GetTitleView(this).BindingContext = new INTspector5MAUI.ViewModels.BaseVM();
    }

	public void OnFirmware(object sender, EventArgs e)
	{
		OnUSB(sender, e);
	}

	public void BuParaButton_Clicked(object sender, EventArgs e)
	{
		OnUSB(sender, e);
	}

	public void ladeParaClicked(object sender, EventArgs e)
	{
		OnUSB(sender, e);
	}


	public void readParaClicked(object sender, EventArgs e)
	{
		OnUSB(sender, e);
	}

}
