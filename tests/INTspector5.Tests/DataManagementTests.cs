/*
 * Drives file opening and saving through the started app's pages. The steps run on the UI thread
 * through StartedApp.OnUi, and StartedApp.Until polls for the page or popup that should follow.
 * The file picker and action sheet are answered by a User set as HostUser.Current. DemoDevice
 * loads the demo device and lets the parameter page read its parameters. CloseInfobox then returns
 * the text of the info box each action shows. The tests cover writing a kpf and reading it back,
 * refusing a file of the wrong kind, and opening a kpd from the parameter page. They also open a
 * kpf from the menu with no device loaded.
 */
using INTspector5MAUI;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using Mopups.Services;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using Xunit;

namespace INTspector5.Tests;

// Opening and saving files through the pages' data management and the parameter menu, in the started app.
[Collection("App")]
public class DataManagementTests
{
    // The user at the file picker and the action sheet: picks File, chooses Choice.
    sealed class User : IHostUser
    {
        /// <summary>
        /// The path returned by the file picker. If it is left unset, the picker answers null.
        /// </summary>
        public string File;
        /// <summary>
        /// The option returned for an action sheet, for example "Open".
        /// </summary>
        public string Choice;

        /// <summary>
        /// Every other kind of question is answered with the cancel text.
        /// </summary>
        public Task<string> AskAsync(string kind, string title, string message, string accept, string cancel, string[] options)
            => Task.FromResult(kind == "pickfile" ? File : kind == "actionsheet" ? Choice : cancel);

        /// <summary>
        /// Requests to open something outside the app are ignored.
        /// </summary>
        public void Open(string kind, string target)
        {
        }
    }


    // The demo device with its parameters read, as the parameter page reads them; the user answers through user.
    static async Task<DAODeviceSimpleNew> DemoDevice(User user)
    {
        await StartedApp.OpenDemoDevice();
        // Set after the demo device is opened, so every later file question in the test is
        // answered by this user.
        HostUser.Current = user;
        return await StartedApp.OnUi(async () =>
        {
            // Pushing the parameter page reads the device's parameters. Popping it at once leaves
            // them loaded on the active device.
            await App.Navigation.PushAsync(new ParameterData());
            await App.Navigation.PopAsync();
            return App.mDataCentral.GetActiveDAODeviceSimple();
        });
    }

    // Waits for the info box and closes it; returns its title and text.
    static async Task<string> CloseInfobox()
    {
        // Waits until at least one popup is on the Mopups stack.
        await StartedApp.Until(() => MopupService.Instance.PopupStack.Count > 0);
        return await StartedApp.OnUi(async () =>
        {
            // The cast throws if the top popup is not backed by a HelpPopupVm.
            var box = (HelpPopupVm)MopupService.Instance.PopupStack.Last().BindingContext;
            // Title and text are joined with no separator, so callers can check the start of the
            // title or split the text into lines.
            string text = box.Title + box.Text;
            await MopupService.Instance.PopAsync();
            return text;
        });
    }

    [Fact]
    public async Task A_kpf_written_from_the_parameter_menu_is_read_back_to_the_same_values_and_shown()
    {
        var user = new User();
        var device = await DemoDevice(user);
        long logged = DiagnoseLog.Length;

        var menu = await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PushAsync(new DeviceMenu(EnumPages.ParameterMenu));
            // Parameter 110 gets the new value 195 before the file is written, so the read-back
            // must carry this changed value.
            device.dAOParaRegister.Single(r => r.GetId() == 110).SetNeuerWert(195);
            return (DeviceMenuVM)StartedApp.TopPage.BindingContext;
        });
        // Snapshot of every register except 927: id, new value, minimum, maximum and user level.
        // The file read back is compared with it.
        var written = device.dAOParaRegister.Where(r => r.GetId() != 927)
            .Select(r => (r.GetId(), r.GetNeuerWert(), r.GetMin(), r.GetMax(), r.GetBenutzerLevel())).ToList();
        var keys = menu.Blocks.SelectMany(b => b.Items).OfType<ButtomImageItem>().Select(i => i.Key).ToList();
        Assert.Contains(EnumButtonList.WriteKPFFile, keys);
        Assert.Contains(EnumButtonList.ReadKPFFile, keys);

        await StartedApp.OnUi(() => { menu.ButtonTappedCommand.Execute(EnumButtonList.WriteKPFFile); return Task.CompletedTask; });
        // The saved file's path is taken as the last line of the info box text.
        string path = (await CloseInfobox()).Split(Environment.NewLine).Last();
        Assert.EndsWith(".kpf", path);

        // a file of another kind is refused, nothing is read
        user.File = Path.ChangeExtension(path, ".kpd");
        // Contents in the form "id:value|" but saved with a .kpd extension, which the kpf reader
        // must refuse.
        File.WriteAllText(user.File, "110:150|");
        await StartedApp.OnUi(() => { menu.ButtonTappedCommand.Execute(EnumButtonList.ReadKPFFile); return Task.CompletedTask; });
        Assert.StartsWith("Wrong file format", await CloseInfobox());
        // After the refusal the parameter menu is still the top page, so nothing was opened.
        Assert.Same(menu, StartedApp.TopPage.BindingContext);

        user.File = path;
        await StartedApp.OnUi(() => { menu.ButtonTappedCommand.Execute(EnumButtonList.ReadKPFFile); return Task.CompletedTask; });
        // A successful read ends on the parameter page.
        await StartedApp.Until(() => StartedApp.TopPage is ParameterData);

        // Read from the device at index 0 of the factory.
        var read = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister;
        Assert.Equal(written, read.Select(r => (r.GetId(), r.GetNeuerWert(), r.GetMin(), r.GetMax(), r.GetBenutzerLevel())));
        // GetWert is 195 too, so the read value was also taken as the current value and not only
        // as the new one.
        Assert.Equal(195, read.Single(r => r.GetId() == 110).GetWert());
        Assert.Equal("", DiagnoseLog.Since(logged));
    }

    [Fact]
    public async Task An_open_started_from_the_parameter_page_returns_to_it_with_the_values_opened()
    {
        var user = new User { Choice = "Open" };
        await DemoDevice(user);
        long logged = DiagnoseLog.Length;
        user.File = Path.Combine(Environment.GetEnvironmentVariable("INTSPECTOR5_HOME"), "values.kpd");
        // A kpd as written here: a timestamp line, four empty lines, then "110:170|".
        File.WriteAllText(user.File, "12/11/2026 10:00:00\n\n\n\n\n110:170|");

        var page = await StartedApp.OnUi(async () =>
        {
            var parameters = new ParameterData();
            await App.Navigation.PushAsync(parameters);
            ((ParameterDataVM)parameters.BindingContext).CmdTappedDatamanagement.Execute(null);
            return parameters;
        });
        await StartedApp.Until(() => StartedApp.TopPage is DatamanagementFile);
        await StartedApp.OnUi(() =>
        {
            ((DatamanagementFileVM)StartedApp.TopPage.BindingContext).ButtonTappedCommand.Execute(EnumButtonList.OpenKpd);
            return Task.CompletedTask;
        });

        // The open returns to the same page instance that started it.
        await StartedApp.Until(() => StartedApp.TopPage == page);
        Assert.Equal(170, App.mDataCentral.GetActiveDAODeviceSimple().dAOParaRegister.Single(r => r.GetId() == 110).GetNeuerWert());
        Assert.Equal("", DiagnoseLog.Since(logged));
    }

    [Fact]
    public async Task A_kpf_opened_from_the_menus_data_management_with_no_device_shows_its_values_in_their_groups()
    {
        await Task.Delay(3500);     // a device unplugged just before is set up 3 s after its last telegrams: not in the emptied list
        var user = new User();
        var device = await DemoDevice(user);
        long logged = DiagnoseLog.Length;
        device.dAOParaRegister.Single(r => r.GetId() == 112).SetNeuerWert(85);
        user.File = Path.Combine(Environment.GetEnvironmentVariable("INTSPECTOR5_HOME"), "nodevice.kpf");
        // AddKPFContent builds the kpf from the device loaded now, including parameter 112 with
        // 85.
        File.WriteAllText(user.File, new FileExternalHelper().AddKPFContent());

        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            // After Init, the kpf has to supply the device's parameters and groups by itself.
            App.mDataCentral.Init();    // no device loaded
            FlyoutMenuPage.viewModel.MenuTappedCommand.Execute(nameof(EnumPages.Datamanagement));
        });
        await StartedApp.Until(() => StartedApp.TopPage is DatamanagementFile);
        await StartedApp.OnUi(() =>
        {
            ((DatamanagementFileVM)StartedApp.TopPage.BindingContext).ButtonTappedCommand.Execute(EnumButtonList.OpenKpf);
            return Task.CompletedTask;
        });
        await StartedApp.Until(() => StartedApp.TopPage is ParameterData);

        var page = (ParameterDataVM)StartedApp.TopPage.BindingContext;
        Assert.Equal(["Overview", "Switching behaviour", "Monitoring"], page.Tabs.Select(t => t.Title));
        // The last tab, Monitoring, holds the temperature warning threshold.
        await StartedApp.OnUi(() => { page.SelectTabCommand.Execute(page.Tabs.Last()); return Task.CompletedTask; });
        var shown = page.ParameterModulePage.Blocks.OfType<ParameterModuleItemBlock>().SelectMany(b => b.Items)
            .Single(i => i.Title == "Temperature warning threshold");
        Assert.Equal(85, shown.DisplayParameter.dAOParaRegister.GetNeuerWert());
        Assert.Equal("", DiagnoseLog.Since(logged));
    }
}
