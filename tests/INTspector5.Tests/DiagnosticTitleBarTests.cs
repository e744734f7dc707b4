/*
 * Checks that the data management flag of the diagnostic data view model is off while only the
 * overview of the demo device is shown, and turns on once module 1001 is opened. The page is
 * pushed and its module opened on the UI thread, and the navigation stack is popped to root at the
 * end.
 */
using INTspector5MAUI;
using INTspector5MAUI.Pages;
using INTspector5MAUI.ViewModels;
using Xunit;

namespace INTspector5.Tests;

// The title bar of the demo device's diagnostic data page: 🖫 only where data management offers something.
[Collection("App")]
public class DiagnosticTitleBarTests
{
    [Fact]
    public async Task Data_management_shows_on_the_live_data_module_and_not_on_the_overview()
    {
        await StartedApp.OpenDemoDevice();
        var vm = await StartedApp.OnUi(async () =>
        {
            var page = new DiagnosticData();
            await App.Navigation.PushAsync(page);
            return (DiagnosticDataVM)page.BindingContext;
        });
        Assert.False(vm.IsEnbTappedDatamanagement);

        await StartedApp.OnUi(() => { vm.OpenModuleCommand.Execute(1001); return Task.CompletedTask; });
        await StartedApp.Until(() => vm.IsEnbTappedDatamanagement);
        await StartedApp.OnUi(() => App.Navigation.PopToRootAsync());
    }
}
