/*
 * Opens the release notes popup from the root page through the flyout menu's tapped command and
 * waits until it is the top of the Mopups popup stack. It then checks the title for version 1.0.0
 * and the four groups of notes in the popup's view model, all of them visible. It closes the popup
 * with its one button; afterwards the popup stack must be empty and Diagnose.log unchanged.
 */
using INTspector5MAUI;
using INTspector5MAUI.Pages;
using INTspector5MAUI.Pages.PopupPages;
using Mopups.Services;
using Xunit;

namespace INTspector5.Tests;

// The release notes of the app's version, opened from the menu.
[Collection("App")]
public class ReleaseNotesTests
{
    [Fact]
    public async Task The_menu_opens_the_release_notes_of_the_database_in_their_groups_and_OK_closes_them()
    {
        await StartedApp.Get();
        long logged = DiagnoseLog.Length;

        await StartedApp.OnUi(async () =>
        {
            await App.Navigation.PopToRootAsync();
            FlyoutMenuPage.viewModel.MenuTappedCommand.Execute("ReleaseNotes");
        });
        await StartedApp.Until(() => MopupService.Instance.PopupStack.LastOrDefault() is ReleaseNotesPopup);

        await StartedApp.OnUi(() =>
        {
            var vm = (ReleaseNotesPopupVm)MopupService.Instance.PopupStack.Last().BindingContext;
            Assert.Equal("Release notes 1.0.0", vm.Title);
            Assert.Equal(new[] { "1. Live data with chart and CSV log", "2. AI diagnosis chat (OpenAI, Anthropic, DeepSeek)" }, vm.Features);
            Assert.Equal(new[] { "1. The pages show their texts in the chosen language" }, vm.Bugs);
            Assert.Equal(new[] { "1. Updater and release notes in the menu" }, vm.UI);
            Assert.Equal(new[] { "1. Device family A481 with a demo device" }, vm.DB);
            Assert.True(vm.IsVisibleFeatures && vm.IsVisibleBugs && vm.IsVisibleUI && vm.IsVisibleDB);

            // Assert.Single both checks that there is exactly one button and returns it. Its Key
            // is what ButtonCommand takes to close the popup.
            vm.ButtonCommand.Execute(Assert.Single(vm.Buttons).Key);
            return Task.CompletedTask;
        });
        await StartedApp.Until(() => MopupService.Instance.PopupStack.Count == 0);

        Assert.Equal("", DiagnoseLog.Since(logged));
    }
}
