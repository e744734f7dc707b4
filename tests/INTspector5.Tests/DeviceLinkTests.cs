using INTspector5.Device;
using INTspector5MAUI;
using INTspector5MAUI.Pages;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;
using Xunit;

namespace INTspector5.Tests;

// The device link: the stand-in device on its USB adapter, plugged in through the app's attach code, in the started app.
[Collection("App")]
public class DeviceLinkTests
{
    sealed class Alerts : IMessage
    {
        public readonly List<string> Shown = new();
        public void ShortAlert(string message) => Shown.Add(message);
    }

    // A copy of the default device file with the given lines replaced; plugged in, the device menu is open.
    internal static async Task<(StandInDevice Device, string File)> PlugIn(params (string Line, string By)[] changes)
    {
        await StartedApp.Get();
        string file = Path.Combine(Path.GetTempPath(), "intspector5-device-" + Guid.NewGuid() + ".txt");
        string memory = File.ReadAllText(StandInDevice.DefaultFile);
        foreach (var change in changes)
            memory = memory.Replace(change.Line, change.By);
        File.WriteAllText(file, memory);
        var device = new StandInDevice(file);
        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            await App.USBDeviceAttached(device);
        });
        await StartedApp.Until(() => StartedApp.TopPage is DeviceMenu, 20);
        return (device, file);
    }

    static List<XamarinDatalayerPCL.DAO.DAODisplayValue> Values() =>
        App.mDataCentral.GetActiveDAODeviceSimple().dAOPages.SelectMany(p => p.werte).ToList();

    [Fact]
    public async Task A_plugged_in_device_is_identified_from_its_file_and_its_values_follow_the_file()
    {
        var alerts = new Alerts();
        DependencyService.RegisterSingleton<IMessage>(alerts);
        var (device, file) = await PlugIn(("register 1 0012 D687", "register 1 0001 E240"));   // serial number 123456

        await StartedApp.OnUi(() =>
        {
            Assert.Equal(new[] { device.Name + " connected" }, alerts.Shown);
            Assert.Equal(EnumConnectTyp.USB, App.mDataCentral.GetConnectTyp());
            Assert.Equal("22 A 481 P001", App.mDataCentral.GetActiveDAODeviceSimple().ArticleNr);
            Assert.Equal(123456, App.mDataCentral.GetSerialNumber(App.mDataCentral.GetActualDevice()));
            Assert.Contains(Values(), v => v.Uebersetzungs_ID == "t_Netzspannung" && v.Wert == "230");
            return Task.CompletedTask;
        });

        // the mains voltage changed in the device's memory: 230 V -> 240 V
        File.WriteAllText(file, File.ReadAllText(file).Replace("register 4 00E6", "register 4 00F0"));
        await StartedApp.Until(() => Values().Any(v => v.Uebersetzungs_ID == "t_Netzspannung" && v.Wert == "240"));

        await StartedApp.OnUi(() =>
        {
            App.USBDeviceDetached();
            return Task.CompletedTask;
        });
        Assert.Equal(USB.Core.DeviceState.Disconnected, device.State);
        File.Delete(file);
    }
}
