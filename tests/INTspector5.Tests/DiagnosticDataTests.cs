using INTspector5MAUI;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using Xunit;

namespace INTspector5.Tests;

// The diagnostic data page of the demo device through the view model behind it, in the started app.
[Collection("App")]
public class DiagnosticDataTests
{
    // The demo device chosen as a user does, then its diagnostic data page with its module "Motor protection" (page 1001) open;
    // and the length of Diagnose.log before the page was opened.
    static async Task<(DiagnosticDataVM, long)> OpenModulePage()
    {
        await StartedApp.OpenDemoDevice();

        // Taken after the demo device opened, so only what the diagnostic page logs counts.
        long logBefore = DiagnoseLog.Length;
        return (await OpenModule(), logBefore);
    }

    // The diagnostic data page of the device shown, with its module "Motor protection" (page 1001) open.
    static async Task<DiagnosticDataVM> OpenModule()
    {
        var vm = await StartedApp.OnUi(async () =>
        {
            var page = new DiagnosticData();
            await App.Navigation.PushAsync(page);
            var model = (DiagnosticDataVM)page.BindingContext;
            // 1001 is the page id of the module "Motor protection". The module is awaited below
            // because Execute returns first.
            model.OpenModuleCommand.Execute(1001);
            return model;
        });
        // Both conditions are needed: the page must exist and its selected tab must be the module,
        // or a half-built page would be read.
        await StartedApp.Until(() => vm.DiagnosticModulePage != null && vm.SelectedTab.Id == 1001);
        return vm;
    }

    /// <summary>
    /// Single throws unless the module shows exactly one live data item.
    /// </summary>
    static DiagnosticLiveDataItem LiveItem(DiagnosticDataVM vm) => vm.DiagnosticModulePage.Blocks.SelectMany(b => b.Items).OfType<DiagnosticLiveDataItem>().Single();

    [Fact]
    public async Task The_module_page_shows_the_values_statuses_and_event_memory_the_data_layer_computes()
    {
        var (vm, logBefore) = await OpenModulePage();

        await StartedApp.OnUi(async () =>
        {
            var blocks = vm.DiagnosticModulePage.Blocks;
            var items = blocks.SelectMany(b => b.Items).ToList();

            // register 4: 230 V; register 2: module status bit 0 and the motor on (status list 1: LED 2 = green, "On")
            var voltage = items.OfType<DiagnosticValueItem>().Single(i => i.DisplayValue.Beschriftung == "Supply voltage");
            Assert.Equal(("230", "V"), (voltage.DisplayValue.Wert, voltage.DisplayValue.Einheit));
            var motor = items.OfType<DiagnosticStatusItem>().Single(i => i.DisplayValue.Beschriftung == "Motor");
            // With the motor on, status list 1 gives the green LED image and the text "On".
            Assert.Equal(("gruen.png", "On"), (motor.DisplayValue.Wert, motor.DisplayValue.BeschriftungStatus));
            Assert.Equal("gruen.png", items.OfType<DiagnosticStatusItem>().Single(i => i.DisplayValue.Beschriftung == "Module status").DisplayValue.Wert);

            // headings make the blocks: values, operating modes, event memory, live data
            Assert.Equal(new[] { "Operating modes", "Event memory", "Live data" }, blocks.Where(b => b.IsTitleVisible).Select(b => b.Title));

            // event memory (registers 80..83): its entries with their time and their help text
            var events = blocks.OfType<DiagnosticModuleErrorLogBlock>().Single().Items.OfType<DiagnosticErrorLogItem>().ToList();
            // The help text joins the entry number and its text, then after "\r\n" the value
            // recorded with it.
            Assert.Equal(("Δt + 00:30h", "Undervoltage"), (events[0].TimeDiff, events[0].ErrorMessageShort));
            Assert.Equal("2 The supply voltage was below the limit (parameter 110). Check the supply.\r\nSupply voltage 200 V", events[0].HelpContextItem.TranslationKey);
            Assert.Equal("Motor temperature too high", events[1].ErrorMessageShort);
            // The second entry's help text ends with the motor's state and time before and after
            // the event.
            Assert.Matches(@"\r\nMotor runs 2.0s, before 1.0s Motor stands$", events[1].HelpContextItem.TranslationKey);

            // the overview's card of the module carries the module's collected status
            var card = vm.DiagnosticOverviewPage.Modules.OfType<DiagnosticModuleOverviewBlock>().Single().Modules.OfType<DiagnosticOverviewVerweis>().Single();
            Assert.Equal("gruen.png", card.DisplayValue.Wert);

            await App.Navigation.PopToRootAsync();
        });
        Assert.Equal("", DiagnoseLog.Since(logBefore));
    }

    [Fact]
    public async Task A_recording_left_and_stopped_on_the_reopened_page_leaves_every_recorded_line_in_its_file()
    {
        var (vm, logBefore) = await OpenModulePage();
        var live = await StartedApp.OnUi(async () =>
        {
            // a page pushed over the diagnostic page and popped again leaves the chart fed
            await App.Navigation.PushAsync(new ContentPage());
            await App.Navigation.PopAsync();
            var item = LiveItem(vm);
            vm.StartLiveLog.Execute(item);
            return item;
        });

        // one point a second on the chart and one line a second in the file; fewer than a block of 16 lines
        await StartedApp.Until(() => live.LegendItems[0].Values.Count >= 3);

        // the page left and opened again: its block shows the device's recording, which goes on
        await StartedApp.OnUi(() => App.Navigation.PopAsync());
        var reopened = await OpenModule();
        var reopenedLive = LiveItem(reopened);
        // The reopened block joins the running recording: its button offers stopping and its
        // slider is locked.
        Assert.Equal(("Stop live diagnosis", false), (reopenedLive.StartButtonText, reopenedLive.SliderEnabled));
        // Two more points on the new page's chart show the recording went on across pages.
        await StartedApp.Until(() => reopenedLive.LegendItems[0].Values.Count >= 5);

        // stopped there
        int points = await StartedApp.OnUi(() =>
        {
            reopened.StartLiveLog.Execute(reopenedLive);
            // Counted in the same UI call as the stop, so no point can be added in between.
            return Task.FromResult(reopenedLive.LegendItems[0].Values.Count);
        });

        // Single fails if any other LOG_*.csv is left anywhere under the app data directory.
        string csv = Directory.GetFiles(FileSystem.AppDataDirectory, "LOG_*.csv", SearchOption.AllDirectories).Single();
        // One header line plus one line per chart point. Polled because the file may be written
        // after the stop.
        await StartedApp.Until(() => File.ReadAllLines(csv).Length == 1 + points);
        Assert.StartsWith("\"Zeit[s]\";\"Supply voltage[V]\"", File.ReadLines(csv).First());
        // Every data line ends with the demo values 230, 65 and 1 and a trailing separator.
        Assert.All(File.ReadLines(csv).Skip(1), line => Assert.EndsWith(";230;65;1;", line));

        await StartedApp.OnUi(() => App.Navigation.PopToRootAsync());
        Assert.Equal("", DiagnoseLog.Since(logBefore));
    }
}
