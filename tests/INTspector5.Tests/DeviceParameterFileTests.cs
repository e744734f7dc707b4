/*
 * Plugs in the StandInDevice with parameter 112 set to 85 in its memory file. It chooses the
 * parameter file export from the parameter menu, which first reads the device's parameters.
 * Savekpd then writes the kpd, and the file must contain the device's value. The device is
 * detached and both files are deleted at the end.
 */
using INTspector5MAUI;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;
using Xunit;

namespace INTspector5.Tests;

// Save KPD from the parameter menu of a plugged-in device, before its parameters were shown.
[Collection("App")]
public class DeviceParameterFileTests
{
    [Fact]
    public async Task Save_KPD_reads_the_devices_parameters_first()
    {
        DependencyService.RegisterSingleton<IMessage>(new DeviceLinkTests.Alerts());
        // The trailing space makes only the exact value 80 match, not values that merely start
        // with 80.
        var (_, file) = await DeviceLinkTests.PlugIn(("parameter 112 80 ", "parameter 112 85 "));
        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PushAsync(new DeviceMenu(EnumPages.ParameterMenu));
            ((DeviceMenuVM)StartedApp.TopPage.BindingContext).ButtonTappedCommand.Execute(EnumButtonList.ExportParameterFile);
        });
        await StartedApp.Until(() => StartedApp.TopPage is DatamanagementFile, 20);
        string saved = await StartedApp.OnUi(() => new FileExternalHelper().Savekpd());
        // The bars on both sides ensure it is exactly id 112 with value 85.
        Assert.Contains("|112:85|", File.ReadAllText(saved));
        await StartedApp.OnUi(async () =>
        {
            App.USBDeviceDetached();
            await App.Navigation.PopToRootAsync();
        });
        File.Delete(saved);
        File.Delete(file);
    }
}
