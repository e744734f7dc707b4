/*
 * Opens pages the way the flyout menu does and works their view models on the UI thread. Open pops
 * to the root, runs the menu key, waits for the page type and returns the page. Items flattens the
 * view model's blocks into items of one type. The tests pick a device from the device list and
 * check how it is set up. They also check that search and the sort switch act on the list, and
 * that picking the demo device fills its values from its telegrams.
 */
using INTspector5MAUI;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Enums;
using Xunit;

namespace INTspector5.Tests;

// Device selection and demo devices through the view models behind their pages, in the started app.
[Collection("App")]
public class DeviceSelectionTests
{
    /// <summary>
    /// The page is read on the UI thread once Until has seen it on top.
    /// </summary>
    static async Task<TPage> Open<TPage>(string menuKey) where TPage : Page
    {
        await StartedApp.Get();
        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            FlyoutMenuPage.viewModel.MenuTappedCommand.Execute(menuKey);
        });
        await StartedApp.Until(() => StartedApp.TopPage is TPage);
        return await StartedApp.OnUi(() => Task.FromResult((TPage)StartedApp.TopPage));
    }

    /// <summary>
    /// OfType skips items of other types, such as headers in the blocks.
    /// </summary>
    static List<T> Items<T>(IEnumerable<IModuleBlock> blocks) => blocks.SelectMany(b => b.Items).OfType<T>().ToList();

    [Fact]
    public async Task Choosing_a_device_sets_it_up_with_its_article_and_menu()
    {
        var page = await Open<DeviceSelection>("DeviceSelection");
        var vm = (DeviceSelectionVM)page.BindingContext;
        long logged = DiagnoseLog.Length;

        await StartedApp.OnUi(() =>
        {
            // Single throws unless exactly one listed device has this article number.
            var device = Items<ButtonUpperLowerDevice>(vm.Blocks).Single(i => i.Device.ArtikelNr == "22 A 481");
            vm.DeviceTappedCommand.Execute(device.Device);
            return Task.CompletedTask;
        });

        // the wait page gives way to the device's menu
        await StartedApp.Until(() => StartedApp.TopPage is DeviceMenu);
        await StartedApp.OnUi(() =>
        {
            // The wait page shown while the device is set up must be gone from the navigation
            // stack.
            Assert.DoesNotContain(App.Navigation.NavigationStack, p => p is Wait);
            Assert.Equal(EnumConnectTyp.ConnectDeviceSelection, App.mDataCentral.GetConnectTyp());

            var active = App.mDataCentral.GetActiveDAODeviceSimple();
            Assert.Equal("22 A 481", active.ArticleNr);
            Assert.Equal("INT69 Diagnose", active.ArticleName);
            Assert.Equal(new[] { EnumButtonList.DeviceInfo, EnumButtonList.DiagnoseMenu, EnumButtonList.ParameterMenu }, active.dAOParaDeviceVersion.DeviceMenu);

            var menu = (DeviceMenuVM)StartedApp.TopPage.BindingContext;
            // The menu shows its image buttons in the order of the device version's DeviceMenu.
            Assert.Equal(active.dAOParaDeviceVersion.DeviceMenu, Items<ButtomImageItem>(menu.Blocks).Select(i => i.Key));
            return Task.CompletedTask;
        });
        Assert.Equal("", DiagnoseLog.Since(logged));
    }

    [Fact]
    public async Task Search_and_sorting_act_on_the_list_and_an_empty_search_shows_it_all()
    {
        var page = await Open<DeviceSelection>("DeviceSelection");
        var vm = (DeviceSelectionVM)page.BindingContext;

        await StartedApp.OnUi(() =>
        {
            // Switch on: the article name is the upper text, and the search looks at names.
            vm.IsToggledSwitch = true;
            var all = Items<ButtonUpperLowerDevice>(vm.Blocks);
            Assert.Equal(2, all.Count);
            Assert.All(all, i => Assert.Equal(i.Device.ArtikelName, i.UpperText));

            // Only the P001 device's name contains "Diagnose P".
            vm.TextSearchBar = "Diagnose P";
            vm.CmdSearchCommand.Execute(null);
            Assert.Equal("22 A 481 P001", Items<ButtonUpperLowerDevice>(vm.Blocks).Single().Device.ArtikelNr);

            vm.TextSearchBar = "";
            // Clearing the text alone shows both devices again, without running the search
            // command.
            Assert.Equal(2, Items<ButtonUpperLowerDevice>(vm.Blocks).Count);

            // by article number: the number is the upper text, the search looks at the number
            vm.IsToggledSwitch = false;
            Assert.All(Items<ButtonUpperLowerDevice>(vm.Blocks), i => Assert.Equal(i.Device.ArtikelNr, i.UpperText));
            vm.TextSearchBar = "Diagnose";
            vm.CmdSearchCommand.Execute(null);
            // Article numbers do not contain "Diagnose", so the list is empty.
            Assert.Empty(Items<ButtonUpperLowerDevice>(vm.Blocks));

            // The app's default sort is restored so later tests start from it.
            vm.IsToggledSwitch = App.SortierDefault;
            return Task.CompletedTask;
        });
    }

    [Fact]
    public async Task Choosing_a_demo_device_fills_its_values_from_its_demo_telegrams()
    {
        var page = await Open<DemodataSelection>("DemodataSelection");
        var vm = (DemodataSelectionVM)page.BindingContext;
        long logged = DiagnoseLog.Length;

        await StartedApp.OnUi(() =>
        {
            // Single throws unless the list holds exactly one demo device.
            var demo = Items<ButtonUpperLowerDemo>(vm.Blocks).Single();
            vm.DeviceTappedCommand.Execute(demo.Device);
            return Task.CompletedTask;
        });

        await StartedApp.Until(() => StartedApp.TopPage is DeviceMenu);
        await StartedApp.OnUi(() =>
        {
            Assert.Equal(EnumConnectTyp.ConnectDemo, App.mDataCentral.GetConnectTyp());
            var active = App.mDataCentral.GetActiveDAODeviceSimple();
            Assert.Equal(1234567, App.mDataCentral.GetSerialNumber(App.mDataCentral.GetActualDevice()));
            // Only "481" is checked, not the full article number.
            Assert.Contains("481", active.ArticleNr);

            // the values of its pages come from the demo telegrams (register 4: 230 V)
            var values = active.dAOPages.SelectMany(p => p.werte).ToList();
            Assert.Contains(values, v => v.Uebersetzungs_ID == "t_Netzspannung" && v.Wert == "230");
            return Task.CompletedTask;
        });
        Assert.Equal("", DiagnoseLog.Since(logged));
    }
}
