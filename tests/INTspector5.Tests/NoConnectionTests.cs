using INTspector5MAUI;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.ViewModels;
using Xunit;

namespace INTspector5.Tests;

// The demo device with no adapter plugged in: what the app would read from or send to a device does not wait for one.
[Collection("App")]
public class NoConnectionTests
{
    [Fact]
    public async Task Open_KPD_returns_and_the_AI_diagnosis_reads_the_demo_parameters_without_a_connection()
    {
        await StartedApp.OpenDemoDevice();
        // With no adapter, reading or sending must not wait for a device. A wait here would make
        // the Until below time out.
        App.USBDeviceAdapter = null;    // no adapter
        long logged = DiagnoseLog.Length;
        string kpd = Path.Combine(Path.GetTempPath(), "intspector5-noconnection.kpd");
        // Five header lines, then the parameter line as id:value pairs, each ending with '|'.
        File.WriteAllText(kpd, "12/11/2026 10:00:00\n\n\n\n\n100:8|\n");
        // The file picker gets this path, so no dialog waits for a user.
        HostUser.Current = new ParameterEditTests.PicksFile(kpd);
        try
        {
            // Open KPD from the parameter menu: nothing to send to, the menu stays
            var open = await StartedApp.OnUi(async () =>
            {
                await App.Navigation.PushAsync(new DeviceMenu(EnumPages.ParameterMenu));
                return new FileExternalHelper().OpenKpdMenuPage();
            });
            // Only completion is awaited. The menu must still be on top, since there was nothing
            // to send to.
            await StartedApp.Until(() => open.IsCompleted);
            Assert.IsType<DeviceMenu>(StartedApp.TopPage);

            // the AI diagnosis' "Read parameters": the demo device's parameters
            var vm = await StartedApp.OnUi(async () =>
            {
                await App.Navigation.PushAsync(new AIDiagnosisPage());
                var ai = (AIDiagnosisViewModel)StartedApp.TopPage.BindingContext;
                ai.ParameterCommand.Execute(null);
                return ai;
            });
            // The button hides once the parameters have been read.
            await StartedApp.Until(() => !vm.ParameterButtonVisible);
            Assert.Contains("Undervoltage limit: 190 V", vm.CurrentParameterUser.Single().Parameter);
            Assert.Equal("", DiagnoseLog.Since(logged));
        }
        finally
        {
            // Reset in finally, so a failed assertion does not leave the picker answered for later
            // tests.
            HostUser.Current = null;
            File.Delete(kpd);
            await StartedApp.OnUi(() => App.Navigation.PopToRootAsync());
        }
    }
}
