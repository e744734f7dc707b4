using INTspector5MAUI;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using Xunit;

namespace INTspector5.Tests;

// The app started as the host starts it: MauiProgram.CreateMauiApp(), the App from its services, its window.
// The app is one per process (App.mDataCentral and App.Navigation are static, and so is part of the data layer's
// state), so it is started once and the tests that use it run one after the other, apart from the other tests.
[CollectionDefinition("App", DisableParallelization = true)]
public class AppCollection
{
}

static class StartedApp
{
    static readonly Lazy<Task<App>> app = new(StartAsync);

    public static Task<App> Get() => app.Value;

    static Task<App> StartAsync()
    {
        // the app's data folder: a fresh one, so that the shipped database is built from its script
        string home = Path.Combine(Path.GetTempPath(), "intspector5-app-tests");
        if (Directory.Exists(home))
            Directory.Delete(home, true);
        Environment.SetEnvironmentVariable("INTSPECTOR5_HOME", home);
        return OnUi(() =>
        {
            var mauiApp = MauiProgram.CreateMauiApp();
            var application = (IApplication)mauiApp.Services.GetService(typeof(IApplication));
            application.CreateWindow(null);
            return Task.FromResult((App)application);
        });
    }

    // Runs on the app's UI thread, as the host does.
    public static Task<T> OnUi<T>(Func<Task<T>> work) => MainThread.InvokeOnMainThreadAsync(work);

    public static Task OnUi(Func<Task> work) => MainThread.InvokeOnMainThreadAsync(work);

    // Waits (on the UI thread's timers and awaits) until the condition holds.
    public static async Task Until(Func<bool> condition, int seconds = 10)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!await OnUi(() => Task.FromResult(condition())))
        {
            Assert.True(DateTime.Now < end, "timed out; pages: " + string.Join(", ", App.Navigation.NavigationStack.Select(p => p.GetType().Name)));
            await Task.Delay(50);
        }
    }

    public static Page TopPage => App.Navigation.NavigationStack.Last();

    // The demo device chosen as a user does: the menu's demo data, then the device's tile; up to its device menu.
    public static async Task ChooseDemoDevice()
    {
        await Get();
        await OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            FlyoutMenuPage.viewModel.MenuTappedCommand.Execute("DemodataSelection");
        });
        await Until(() => TopPage is DemodataSelection);
        await OnUi(() =>
        {
            var demos = (DemodataSelectionVM)TopPage.BindingContext;
            var demo = demos.Blocks.SelectMany(b => b.Items).OfType<ButtonUpperLowerDemo>().Single();
            demos.DeviceTappedCommand.Execute(demo.Device);
            return Task.CompletedTask;
        });
        await Until(() => TopPage is DeviceMenu);
    }
}

[Collection("App")]
public class AppStartTests
{
    [Fact]
    public async Task Starts_through_MauiProgram_with_the_menu_on_the_shipped_database()
    {
        var app = await StartedApp.Get();

        await StartedApp.OnUi(() =>
        {
            var shell = Assert.IsType<AppShell>(app.Windows[0].Page);
            Assert.IsType<FlyoutMenuPage>(shell.Flyout);
            var navigation = Assert.IsType<NavigationPage>(shell.Detail);
            Assert.IsType<FlyoutMenuPage>(navigation.Navigation.NavigationStack[0]);
            Assert.Same(navigation.Navigation.NavigationStack[0], App.Navigation.NavigationStack[0]);

            // the menu's entries, with their texts from the database
            var items = FlyoutMenuPage.viewModel.MenuItems;
            Assert.Equal(new[] { "DeviceSelection", "DemodataSelection", "Datamanagement" }, items.Select(i => i.Key));
            Assert.Equal("Demo data", items[1].Title);

            // the data layer on the shipped database
            Assert.NotNull(App.mDataCentral.cC);
            Assert.Equal("OK", App.mDataCentral.GetLocalizedString("b_OK"));
            Assert.NotEmpty(App.mDataCentral.diagnosticDB.GetDevicesForDocumentation(App.SortierDefault, App.VarianteDefault));
            return Task.CompletedTask;
        });
    }

    [Fact]
    public async Task A_menu_entry_opens_its_page_and_back_returns_to_the_menu()
    {
        await StartedApp.Get();

        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            FlyoutMenuPage.viewModel.MenuTappedCommand.Execute("DeviceSelection");
        });
        await StartedApp.Until(() => StartedApp.TopPage is DeviceSelection);
        Assert.True(FlyoutMenuPage.viewModel.IsVisibleListView);

        await StartedApp.OnUi(() => App.Navigation.PopAsync());

        await StartedApp.Until(() => StartedApp.TopPage is FlyoutMenuPage);
        Assert.True(FlyoutMenuPage.viewModel.IsVisibleListView);
    }
}
