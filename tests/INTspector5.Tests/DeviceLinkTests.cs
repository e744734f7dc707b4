/*
 * Xunit tests drive the started app through a device attached on USB and check what the app reads,
 * shows and writes. PlugIn copies the device file with text replacements into a temp file and
 * wraps it in a StandInDevice. It then attaches the device through App.USBDeviceAttached and waits
 * for the device menu. The tests read values through App.mDataCentral and edit parameters through
 * the parameter pages' view models. They swap the static DataCentral.comm for a NotedLine to drop
 * chosen telegrams, and check alerts, popups and the transfer page. Each test registers its own
 * Alerts as the IMessage singleton before plugging in, then detaches the device and deletes its
 * files.
 */
using INTspector5.Device;
using INTspector5MAUI;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using Mopups.Services;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Interfaces;
using XamarinDatalayerPCL.Misc;
using Xunit;

namespace INTspector5.Tests;

// The device link: the stand-in device on its USB adapter, plugged in through the app's attach code, in the started app.
[Collection("App")]
public class DeviceLinkTests
{
    /// <summary>
    /// Collects alert texts in arrival order so a test can compare the exact list shown; it must be
    /// registered before PlugIn so the connect alert lands here.
    /// </summary>
    internal sealed class Alerts : IMessage
    {
        public readonly List<string> Shown = new();
        public void ShortAlert(string message) => Shown.Add(message);
    }

    // A copy of the default device file with the given lines replaced; plugged in, the device menu is open.
    internal static async Task<(StandInDevice Device, string File)> PlugIn(params (string Line, string By)[] changes)
    {
        // Waits until the shared app has started, since App and its navigation are used below.
        await StartedApp.Get();
        // A new GUID name per call keeps tests from sharing one device file; the caller deletes
        // it.
        string file = Path.Combine(Path.GetTempPath(), "intspector5-device-" + Guid.NewGuid() + ".txt");
        string memory = File.ReadAllText(StandInDevice.DefaultFile);
        // Each change replaces every occurrence of its Line text; a Line that is not present
        // leaves the memory unchanged without any error.
        foreach (var change in changes)
            memory = memory.Replace(change.Line, change.By);
        File.WriteAllText(file, memory);
        var device = new StandInDevice(file);
        await StartedApp.OnUi(async () =>
        {
            // Starting from the root page means the wait below cannot be met by a DeviceMenu
            // already on top before this attach.
            await App.Navigation.PopToRootAsync();
            await App.USBDeviceAttached(device);
        });
        await StartedApp.Until(() => StartedApp.TopPage is DeviceMenu, 20);
        return (device, file);
    }

    /// <summary>
    /// Flattens the werte of all pages of the active device into one list; polls call it again each
    /// time, so it reflects the current state.
    /// </summary>
    static List<DAODisplayValue> Values() =>
        App.mDataCentral.GetActiveDAODeviceSimple().dAOPages.SelectMany(p => p.werte).ToList();

    [Fact]
    public async Task A_plugged_in_device_is_identified_from_its_file_and_its_values_follow_the_file()
    {
        var alerts = new Alerts();
        DependencyService.RegisterSingleton<IMessage>(alerts);
        // Only this test changes the serial register; the other tests use the default file
        // unchanged.
        var (device, file) = await PlugIn(("register 1 0012 D687", "register 1 0001 E240"));   // serial number 123456

        await StartedApp.OnUi(() =>
        {
            // Exactly one alert is expected: the connect message built from the device's name.
            Assert.Equal(new[] { device.Name + " connected" }, alerts.Shown);
            Assert.Equal(EnumConnectTyp.USB, App.mDataCentral.GetConnectTyp());
            Assert.Equal("22 A 481 P001", App.mDataCentral.GetActiveDAODeviceSimple().ArticleNr);
            Assert.Equal(123456, App.mDataCentral.GetSerialNumber(App.mDataCentral.GetActualDevice()));
            Assert.Contains(Values(), v => v.Uebersetzungs_ID == "t_Netzspannung" && v.Wert == "230");
            return Task.CompletedTask;
        });

        // the mains voltage changed in the device's memory: 230 V -> 240 V
        File.WriteAllText(file, File.ReadAllText(file).Replace("register 4 00E6", "register 4 00F0"));
        // Passes only once the app shows the edited file content, so values are read from the
        // device again after the attach, not just once.
        await StartedApp.Until(() => Values().Any(v => v.Uebersetzungs_ID == "t_Netzspannung" && v.Wert == "240"));

        await StartedApp.OnUi(() =>
        {
            App.USBDeviceDetached();
            return Task.CompletedTask;
        });
        // Reads only the device object, so it needs no UI thread.
        Assert.Equal(USB.Core.DeviceState.Disconnected, device.State);
        File.Delete(file);
    }

    // Change parameter in the device's parameter menu: the parameters read from the device, one group shown.
    static async Task<List<DAODisplayParameter>> ReadParameters(int group)
    {
        await StartedApp.OnUi(async () =>
        {
            // Opens the parameter menu and runs the ChangeSingleParameter command on its view
            // model, as a tap on that button would.
            await App.Navigation.PushAsync(new DeviceMenu(EnumPages.ParameterMenu));
            ((DeviceMenuVM)StartedApp.TopPage.BindingContext).ButtonTappedCommand.Execute(EnumButtonList.ChangeSingleParameter);
        });
        // The command navigates asynchronously, so the ParameterData page is awaited before its
        // view model is used.
        await StartedApp.Until(() => StartedApp.TopPage is ParameterData, 20);
        return await StartedApp.OnUi(() =>
        {
            var vm = (ParameterDataVM)StartedApp.TopPage.BindingContext;
            // Fills ParameterModulePage with the blocks of the given group; 1 and 2 are the groups
            // these tests use.
            vm.OpenModuleCommand.Execute(group);
            // Only item blocks carry parameters, and items without a DisplayParameter are skipped.
            return Task.FromResult(vm.ParameterModulePage.Blocks.OfType<ParameterModuleItemBlock>()
                .SelectMany(b => b.Items).Select(i => i.DisplayParameter).Where(p => p != null).ToList());
        });
    }

    /// <summary>
    /// Single throws when no parameter, or more than one, has the id, so a missing register fails
    /// the test here.
    /// </summary>
    static DAODisplayParameter Find(List<DAODisplayParameter> parameters, int id) =>
        parameters.Single(p => p.dAOParaRegister.GetId() == id);

    // The line to the device: notes each telegram sent, and loses those that lose names.
    internal sealed class NotedLine(ICommUSB line, Func<string, bool>? lose = null) : ICommUSB
    {
        public readonly List<string> Sent = new();
        /// <summary>
        /// Every telegram is recorded first; one for which lose returns true is not passed on, and
        /// the call still completes as if it had been sent.
        /// </summary>
        public Task sendDataAsync(string data) { Sent.Add(data); return lose?.Invoke(data) == true ? Task.CompletedTask : line.sendDataAsync(data); }
        public void USBConnect(uint baudRate) => line.USBConnect(baudRate);
        public int GetBaudRate() => line.GetBaudRate();
    }

    [Fact]
    public async Task A_write_the_device_does_not_answer_is_reported_as_not_written()
    {
        DependencyService.RegisterSingleton<IMessage>(new Alerts());
        var (_, file) = await PlugIn();
        var monitoring = await ReadParameters(2);
        // The original line is kept so it can be restored, because DataCentral.comm is static and
        // later tests use it.
        var line = DataCentral.comm!;
        // Compares characters 1 and 2 of each telegram with "32"; all other telegrams still reach
        // the device.
        DataCentral.comm = new NotedLine(line, data => data.Substring(1, 2) == "32");     // the writes are lost
        await StartedApp.OnUi(() =>
        {
            Find(monitoring, 112).Value = "85";
            ((ParameterDataVM)StartedApp.TopPage.BindingContext).ButtonCommand.Execute("send");
            return Task.CompletedTask;
        });
        // The report comes only after the write has gone unanswered, hence the longer limit of 30.
        await StartedApp.Until(() => MopupService.Instance.PopupStack.LastOrDefault() is HelpPopup, 30);
        await StartedApp.OnUi(async () =>
        {
            var popup = (HelpPopupVm)MopupService.Instance.PopupStack.Last().BindingContext;
            Assert.Contains(App.mDataCentral.GetLocalizedString("p_b_00112"), popup.Text);
            await MopupService.Instance.PopAsync();
            // The real line is restored before detaching, so later tests talk to the device again.
            DataCentral.comm = line;
            await App.Navigation.PopToRootAsync();
            App.USBDeviceDetached();
        });
        File.Delete(file);
    }

    [Fact]
    public async Task Parameters_sent_from_the_parameter_page_are_in_the_device_and_a_refused_one_is_reported()
    {
        DependencyService.RegisterSingleton<IMessage>(new Alerts());
        var (device, file) = await PlugIn();

        // the overview page's live parameter (maintenance interval) is read from the device (command 33)
        await StartedApp.Until(() => Values().Any(v => v.Uebersetzungs_ID == "p_b_00114" && v.Wert == "8760"));

        var monitoring = await ReadParameters(2);

        await StartedApp.OnUi(() =>
        {
            // 190 is the value in the default file, checked before any change.
            Assert.Equal(190, Find(monitoring, 110).dAOParaRegister.GetWert());
            Find(monitoring, 110).Value = "100";    // below the device's minimum 150: refused
            Find(monitoring, 112).Value = "85";
            ((ParameterDataVM)StartedApp.TopPage.BindingContext).ButtonCommand.Execute("send");
            return Task.CompletedTask;
        });

        // the refusal: the transfer page's error popup names the parameter
        await StartedApp.Until(() => MopupService.Instance.PopupStack.LastOrDefault() is HelpPopup);
        await StartedApp.OnUi(async () =>
        {
            var popup = (HelpPopupVm)MopupService.Instance.PopupStack.Last().BindingContext;
            // The popup text holds the parameter's name and the error text, joined by a comma and
            // two spaces.
            Assert.Contains(App.mDataCentral.GetLocalizedString("p_b_00110") + ",  " + App.mDataCentral.GetLocalizedString("p_f_3001"), popup.Text);
            await MopupService.Instance.PopAsync();
        });
        // The transfer page shows its button again once the transfer is finished.
        await StartedApp.Until(() => StartedApp.TopPage.BindingContext is ParameterTransferVM transfer && transfer.IsVisibleButton);
        await Task.Delay(7000);     // the list is read a while: the data layer's repeat timer has run out
        await StartedApp.OnUi(async () =>
        {
            // Assert.Equal on sequences checks order as well as content; the refused parameter is
            // listed too.
            Assert.Equal(new[] { "00110 : Undervoltage limit", "00112 : Temperature warning threshold" },
                ((ParameterTransferVM)StartedApp.TopPage.BindingContext).ChangedParameters.Select(c => c.ParameterDescription));
            await App.Navigation.PopToRootAsync();
        });

        // the closed transfer page left parameter mode: the device's diagnosis telegrams are taken again
        int received = CentralCommunication.AnzahlTelegramme;
        // More than 20 new telegrams show that the diagnosis polling has resumed.
        await StartedApp.Until(() => CentralCommunication.AnzahlTelegramme > received + 20);

        // read again: the device holds the sent value, not the refused one
        monitoring = await ReadParameters(2);
        await StartedApp.OnUi(() =>
        {
            Assert.Equal(85, Find(monitoring, 112).dAOParaRegister.GetWert());
            // Still 190, so the refused 100 was not stored.
            Assert.Equal(190, Find(monitoring, 110).dAOParaRegister.GetWert());
            App.USBDeviceDetached();
            return Task.CompletedTask;
        });
        File.Delete(file);
    }

    sealed class FilePicker : IHostUser
    {
        public string Path;
        /// <summary>
        /// Returns the set path for any question, so opening a KPD file needs no user input.
        /// </summary>
        public Task<string> AskAsync(string kind, string title, string message, string accept, string cancel, string[] options) => Task.FromResult(Path);
        public void Open(string kind, string target) { }
    }

    [Fact]
    public async Task Open_KPD_gets_the_device_password_answer_then_sends_the_file_values()
    {
        DependencyService.RegisterSingleton<IMessage>(new Alerts());
        var (device, file) = await PlugIn();
        string kpd = Path.ChangeExtension(file, ".kpd");
        // Two entries, each id:value, ended by "|": parameter 100 set to 8 and parameter 101 set
        // to 5.
        File.WriteAllText(kpd, "100:8|101:5|");
        HostUser.Current = new FilePicker { Path = kpd };
        try
        {
            await StartedApp.OnUi(() =>
            {
                // The task is discarded; the wait below watches the transfer page instead.
                _ = new FileExternalHelper().OpenKpdMenuPage();
                return Task.CompletedTask;
            });
            await StartedApp.Until(() => StartedApp.TopPage.BindingContext is ParameterTransferVM transfer && transfer.IsVisibleButton, 20);
            await StartedApp.OnUi(async () =>
            {
                // True only after the device's answer to the password telegram has been taken.
                Assert.True(App.mDataCentral.cC.PWResponse);
                Assert.Equal(new[] { "8", "5" }, ((ParameterTransferVM)StartedApp.TopPage.BindingContext).ChangedParameters.Select(c => c.ParameterValue));
                await App.Navigation.PopToRootAsync();
            });
            var switching = await ReadParameters(1);
            await StartedApp.OnUi(() =>
            {
                // Reading back from group 1 proves the file values reached the device.
                Assert.Equal(8, Find(switching, 100).dAOParaRegister.GetWert());
                Assert.Equal(5, Find(switching, 101).dAOParaRegister.GetWert());
                App.USBDeviceDetached();
                return Task.CompletedTask;
            });
        }
        finally
        {
            // HostUser.Current is static, so it is reset here, and both files are deleted even
            // when an assertion fails.
            HostUser.Current = null;
            File.Delete(kpd);
            File.Delete(file);
        }
    }
}
