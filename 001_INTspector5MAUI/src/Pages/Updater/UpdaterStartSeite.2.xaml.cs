using System;


using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


using XamarinDatalayerPCL;


using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.Setup;
using INTspector5MAUI.Pages.Diagnose;
using INTspector5MAUI.Pages.Usb;
using INTspector5MAUI.Pages.Praot;
using INTspector5MAUI.Pages.KonfigDevice;
using INTspector5MAUI.Pages.Updater;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Models;
using INTspector5MAUI.PdfModels;
using INTspector5MAUI.Services;
using IntspectorTA;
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
    }

	public void OnUSB(object sender, EventArgs e)
	{
	}

	public void OnFirmware(object sender, EventArgs e)
	{

	}

	public void BuParaButton_Clicked(object sender, EventArgs e)
	{
	}

	public void ladeParaClicked(object sender, EventArgs e)
	{
	}


	public void readParaClicked(object sender, EventArgs e)
	{
	}

}
