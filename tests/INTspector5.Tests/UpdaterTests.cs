/*
 * Drives the updater page on the UI thread in two tests. Each registers an alert sink, plugs in a
 * device whose two memory replies feed the reads, opens the updater, clicks a button and polls a
 * page control until the run ends. Afterwards each test switches logging off, detaches the device,
 * returns to the root page and deletes what it created.
 */
using INTspector5MAUI;
using INTspector5MAUI.Pages.Updater;
using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;
using Xunit;

namespace INTspector5.Tests;

// The updater's Read parameters with a plugged-in device: the device information comes from the device's memory.
[Collection("App")]
public class UpdaterTests
{
    [Fact]
    public async Task Read_parameters_shows_the_devices_serial_number_software_version_and_PE_number()
    {
        DependencyService.RegisterSingleton<IMessage>(new DeviceLinkTests.Alerts());
        var (_, file) = await DeviceLinkTests.PlugIn(("parameter 504 12 ", "parameter 504 34 "));
        var page = await StartedApp.OnUi(async () =>
        {
            var updater = new UpdaterStartSeite();
            await App.Navigation.PushAsync(updater);
            updater.FindByName<Button>("readPara").SendClicked();
            return updater;
        });
        // Polls until the status text shows the last of the 18 steps, giving up after the limit of
        // 60.
        await StartedApp.Until(() => page.FindByName<Label>("status").Text.StartsWith("18/18"), 60);
        await StartedApp.OnUi(async () =>
        {
            Assert.Equal("18/18: Done, SerialNr: 1234567 -> 1234567 FW: 2.03 -> 2.03  PE_File: 34 -> 34 Proofstate: 50", page.FindByName<Label>("status").Text);
            Assert.Equal("1234567", page.FindByName<Label>("serialNr").Text);
            DataCentral.isLogAktiv = false;     // the updater leaves its log on
            App.USBDeviceDetached();
            await App.Navigation.PopToRootAsync();
        });
        File.Delete(file);
    }

    [Fact]
    public async Task Scan_of_a_protected_device_sends_the_erase_command_before_programming()
    {
        DependencyService.RegisterSingleton<IMessage>(new DeviceLinkTests.Alerts());
        // The second reply's value becomes the PE number, as 34 showed up as PE_File 34 in the
        // first test. Here it is 56, which names the folder below.
        var (_, file) = await DeviceLinkTests.PlugIn(("parameter 504 12 ", "parameter 504 56 "));     // Proofstate 50: the firmware is protected
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Updater", "56");
        Directory.CreateDirectory(Path.Combine(folder, "parametrisation"));
        File.WriteAllText(Path.Combine(folder, "parametrisation", "pe_56.kpd"), "100:8|");
        // Wraps the link that PlugIn set up, so this must run after it and before the click, or
        // the sent commands would go unrecorded.
        var line = new DeviceLinkTests.NotedLine(DataCentral.comm!);
        DataCentral.comm = line;
        var page = await StartedApp.OnUi(async () =>
        {
            var updater = new UpdaterStartSeite();
            await App.Navigation.PushAsync(updater);
            updater.FindByName<Button>("buUSB").SendClicked();
            return updater;
        });
        await StartedApp.Until(() => page.FindByName<Button>("buUSB").IsEnabled, 120);     // the run has ended
        await StartedApp.OnUi(async () =>
        {
            // Matches the erase command by its prefix of the link's KENNUNG followed by the code,
            // ignoring the rest of the line.
            Assert.Contains(line.Sent, s => s.StartsWith(App.mDataCentral.cC.KENNUNG + "ABADCAFE69"));
            DataCentral.isLogAktiv = false;
            App.USBDeviceDetached();
            await App.Navigation.PopToRootAsync();
        });
        // Recursive delete, since the folder holds the parametrisation subfolder and its file.
        Directory.Delete(folder, true);
        File.Delete(file);
    }
}
