using INTspector5MAUI;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.Enums;
using Xunit;

namespace INTspector5.Tests;

// The AI diagnosis as the diagnosis menu opens it, its chat service pointed at the stand-in chat server.
[Collection("App")]
public class AIDiagnosisTests
{
    [Fact]
    public async Task Start_sends_the_active_devices_article_number_and_shows_the_streamed_answer()
    {
        // The server is disposed when the method ends, after the finally block below has cleared
        // the address that points at it.
        await using var server = await ChatServer.Server.StartAsync(0);
        await StartedApp.OpenDemoDevice();
        // The log's length is taken before anything runs, so the closing assertion sees only the
        // text added during this test.
        long logged = DiagnoseLog.Length;
        Preferences.Set(App.keyAIServerAddress, server.Urls.Single());
        try
        {
            // its diagnosis menu offers the AI diagnosis, which opens the page
            await StartedApp.OnUi(() =>
            {
                var menu = new DeviceMenuVM(EnumPages.DiagnosticMenu);
                var entry = menu.Blocks.SelectMany(b => b.Items).OfType<ButtomImageItem>().Single(i => i.Key == EnumButtonList.AIDiagnosis);
                Assert.Equal("AI diagnosis", entry.Title);
                menu.ButtonTappedCommand.Execute(EnumButtonList.AIDiagnosis);
                return Task.CompletedTask;
            });
            // Until checks the condition on the UI thread every 50 ms and fails after its default
            // 10 s, naming the pages on the stack.
            await StartedApp.Until(() => StartedApp.TopPage is AIDiagnosisPage);
            var vm = await StartedApp.OnUi(() => Task.FromResult((AIDiagnosisViewModel)StartedApp.TopPage.BindingContext));

            await StartedApp.OnUi(() =>
            {
                vm.StartConversationCommand.Execute(null);
                return Task.CompletedTask;
            });
            await StartedApp.Until(() => vm.ChatInterfaceVisible);

            var answer = Assert.Single(vm.ChatMessages);
            Assert.False(answer.IsUser);
            // This exact echoed text fixes the model, the device and the request's shape (the
            // prompt, no images, one user message), so any change in what the page sends fails
            // here.
            Assert.Equal("gpt-5.5 on device 22 A 481 P001: you wrote \"Hilf mir bei der Fehlersuche!\"; 0 image(s) in this request, 1 user message(s).", answer.Content);
            Assert.Equal("", DiagnoseLog.Since(logged));
        }
        finally
        {
            // Done in finally so the address of the disposed server does not stay set when an
            // assertion above fails.
            Preferences.Remove(App.keyAIServerAddress);
            await StartedApp.OnUi(() => App.Navigation.PopToRootAsync());
        }
    }

    [Fact]
    public async Task Read_parameters_names_the_value_text_of_an_enumeration_parameter()
    {
        await StartedApp.OpenDemoDevice();
        App.USBDeviceAdapter = null;    // no adapter
        long logged = DiagnoseLog.Length;
        var vm = await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PushAsync(new AIDiagnosisPage());
            var ai = (AIDiagnosisViewModel)StartedApp.TopPage.BindingContext;
            // The command is not awaited here; the wait below treats the hidden parameter button
            // as the end of the read.
            ai.ParameterCommand.Execute(null);
            return ai;
        });
        await StartedApp.Until(() => !vm.ParameterButtonVisible);

        // as the parameter page's picker shows it, in the box and in what is sent to the AI
        Assert.Contains("    Operating mode: Automatic mode", vm.CurrentParameterUser.Single().Parameter);
        Assert.Contains("- Operating mode: Automatic mode", vm.CurrentParameterAI.Single().Parameter);
        Assert.Equal("", DiagnoseLog.Since(logged));
        await StartedApp.OnUi(() => App.Navigation.PopToRootAsync());
    }
}
