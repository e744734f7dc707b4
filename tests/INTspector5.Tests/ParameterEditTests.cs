/*
 * Edits the demo device's parameter page through its view model and its visual tree. Each test
 * reloads the demo device up to the device menu, pushes a new parameter page and opens group 2. It
 * then works on parameter 110 through the inner NumericEntry of its ValueWithUnitEntry, as a user
 * typing would. The kpd import test sets HostUser.Current to PicksFile so that the file picker
 * answers with a temporary file, and it resets HostUser.Current in finally. Every test pops to
 * root on the UI thread, so the next test starts from the root page.
 */
using INTspector5MAUI;
using INTspector5MAUI.ContentViews;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using Xunit;

namespace INTspector5.Tests;

// Editing on the parameter page of the demo device: the values shown in a group's entries, the lock check box and
// a kpd file opened from the page.
[Collection("App")]
public class ParameterEditTests
{
    // group 2 (monitoring) of the demo device: undervoltage limit 110 = 190 (150..220), a 16-bit value with lock
    const int Monitoring = 2, Undervoltage = 110;

    // The demo device loaded afresh, as the demo page loads it, and a parameter page on it
    static async Task<ParameterDataVM> OpenDemoParameterPage()
    {
        // The demo device is reloaded from scratch because the tests share one app. Without the
        // reload, the 160 imported by one test would still be there when another test expects the
        // default 190.
        await StartedApp.Get();
        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            await DemodataSelectionVM.LoadDemoDevice(App.mDataCentral.diagnosticDB.SelectScannedDemoDevice("22 A 481 P001"));
        });
        // The parameter page is pushed only once DeviceMenu is on top, so it lies over the menu as
        // it would when opened from the menu.
        await StartedApp.Until(() => StartedApp.TopPage is DeviceMenu);
        return await OpenParameterPage();
    }

    static Task<ParameterDataVM> OpenParameterPage() => StartedApp.OnUi(async () =>
    {
        var page = new ParameterData();
        await App.Navigation.PushAsync(page);
        return (ParameterDataVM)page.BindingContext;
    });

    // The value entry of parameter id in the group that the page shows
    static Entry ValueEntry(ParameterDataVM vm, int id)
    {
        // Walks the visual tree depth first, putting each element before its descendants. Single
        // then finds the one ValueWithUnitEntry bound to the given parameter id anywhere under
        // CurrentContent.
        static IEnumerable<Element> Below(IVisualTreeElement e) =>
            e.GetVisualChildren().OfType<Element>().SelectMany(c => Below(c).Prepend(c));
        return Below(vm.CurrentContent).OfType<ValueWithUnitEntry>()
            .Single(v => v.BindingContext is ParameterModuleItemBase item && item.CmdParameter.Id == id)
            .FindByName<Entry>("NumericEntry");
    }

    static ParameterModuleItemValueSealed Item(ParameterDataVM vm, int id) =>
        vm.ParameterModulePage.Blocks.OfType<ParameterModuleItemBlock>().SelectMany(b => b.Items)
            .OfType<ParameterModuleItemValueSealed>().Single(i => i.CmdParameter.Id == id);

    // Answers the file picker with one path
    internal sealed class PicksFile(string path) : IHostUser
    {
        /// <summary>
        /// Only a "pickfile" request gets the path. Any other question is answered with its own
        /// cancel text.
        /// </summary>
        public Task<string> AskAsync(string kind, string title, string message, string accept, string cancel, string[] options) =>
            Task.FromResult(kind == "pickfile" ? path : cancel);

        public void Open(string kind, string target) { }
    }

    [Fact]
    public async Task A_value_imported_from_a_kpd_file_stays_after_its_group_is_shown_again()
    {
        var vm = await OpenDemoParameterPage();
        string kpd = Path.Combine(Path.GetTempPath(), "intspector5-import.kpd");
        // After four empty lines comes one line of id:value pairs separated by "|". Here they set
        // parameter 110 to 160 and 113 to 120.
        File.WriteAllText(kpd, "12/11/2026 10:00:00\n\n\n\n\n110:160|113:120|\n");
        HostUser.Current = new PicksFile(kpd);
        try
        {
            await StartedApp.OnUi(async () =>
            {
                // a value changed, then the file opened from the page
                vm.OpenModuleCommand.Execute(Monitoring);
                // Focus, Text, SendCompleted and Unfocus, in this order, stand for a typed value.
                // The 200 lies inside 150..220 and must be replaced by the file's 160.
                var entry = ValueEntry(vm, Undervoltage);
                entry.Focus();
                entry.Text = "200";
                entry.SendCompleted();
                entry.Unfocus();
                await new FileExternalHelper().OpenKpd();
            });
            await StartedApp.OnUi(async () =>
            {
                // shown again on the same page, and on the page opened anew
                vm.ButtonCommand.Execute("back");
                vm.OpenModuleCommand.Execute(Monitoring);
                Assert.Equal("160", ValueEntry(vm, Undervoltage).Text);

                await App.Navigation.PopAsync();
                // A new parameter page on the same device must show both imported values, and the
                // register must hold 160 as its new value.
                var again = await OpenParameterPage();
                again.OpenModuleCommand.Execute(Monitoring);
                Assert.Equal("160", ValueEntry(again, Undervoltage).Text);
                Assert.Equal("120", ValueEntry(again, 113).Text);
                Assert.Equal(160, Item(again, Undervoltage).DisplayParameter.dAOParaRegister.GetNeuerWert());
                await App.Navigation.PopToRootAsync();
            });
        }
        finally
        {
            HostUser.Current = null;
        }
    }

    [Fact]
    public async Task An_emptied_entry_falls_back_to_its_last_value()
    {
        var vm = await OpenDemoParameterPage();
        await StartedApp.OnUi(async () =>
        {
            vm.OpenModuleCommand.Execute(Monitoring);
            var entry = ValueEntry(vm, Undervoltage);
            // 190 is the demo device's value before any edit.
            Assert.Equal("190", entry.Text);

            entry.Focus();
            entry.Text = "";
            entry.SendCompleted();
            entry.Unfocus();

            // Completing an empty text commits nothing, so the entry shows the last value again
            // and the register keeps 190.
            Assert.Equal("190", entry.Text);
            Assert.Equal(190, Item(vm, Undervoltage).DisplayParameter.dAOParaRegister.GetNeuerWert());
            await App.Navigation.PopToRootAsync();
        });
    }

    [Fact]
    public async Task The_lock_check_box_sets_the_registers_own_maximum_and_minimum()
    {
        var vm = await OpenDemoParameterPage();
        long logged = DiagnoseLog.Length;
        await StartedApp.OnUi(async () =>
        {
            vm.OpenModuleCommand.Execute(Monitoring);
            var item = Item(vm, Undervoltage);
            var entry = ValueEntry(vm, Undervoltage);

            // Checking the box sets the register to its maximum, 220, and unchecking sets it to
            // its minimum, 150, from the range 150..220. The entry text follows each change
            // without a Completed event.
            item.IsChecked = true;
            Assert.Equal(220, item.DisplayParameter.dAOParaRegister.GetNeuerWert());
            Assert.Equal("220", entry.Text);
            item.IsChecked = false;
            Assert.Equal(150, item.DisplayParameter.dAOParaRegister.GetNeuerWert());
            Assert.Equal("150", entry.Text);
            await App.Navigation.PopToRootAsync();
        });
        // Nothing may have been written to Diagnose.log while the lock was toggled.
        Assert.Equal("", DiagnoseLog.Since(logged));
    }
}
