/*
 * Shows release notes in a modal popup and exposes the outcome as an awaitable string. The view
 * model gets a callback that completes the result with a key and pops the popup, while leaving the
 * page any other way completes it with null. Size changes set the view model's column count.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Mopups.Pages;
using Mopups.Services;
using XamarinDatalayerPCL.DAO;

namespace INTspector5MAUI.Pages.PopupPages;

public partial class ReleaseNotesPopup : PopupPage
{
    private readonly TaskCompletionSource<string?> _tcs = new();
    public Task<string?> Result => _tcs.Task;

    private ReleaseNotesPopupVm viewModel;

    public ReleaseNotesPopup(string title, IEnumerable<DAOReleaseNotesEntry> features, IEnumerable<DAOReleaseNotesEntry> bugs, IEnumerable<DAOReleaseNotesEntry> ui, IEnumerable<DAOReleaseNotesEntry> db, ObservableCollection<ButtonItem> buttons)
    {
        InitializeComponent();
        BindingContext = viewModel = new ReleaseNotesPopupVm(this, title, features, bugs, ui, db, buttons, CloseWithResultAsync);
        CloseWhenBackgroundIsClicked = false;
        SizeChanged += OnSizeChanged;
        // Sets columns before any SizeChanged fires; an unmeasured Width (-1) gives one column.
        ChangeSize();
    }

    private async Task CloseWithResultAsync(string? key)
    {
        // TrySetResult lets only the first completion count, so the null from OnDisappearing after
        // this pop leaves the key in place.
        _tcs.TrySetResult(key);
        await MopupService.Instance.PopAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _tcs.TrySetResult(null);
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
        ChangeSize();
    }

    private void ChangeSize()
    {
        int columns = 1;
        if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android || Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
        {
            columns = 1;
        }
        else
        {
            // On desktop a Width of 900 gives 2 columns, while 720 or less gives 1.
            columns = Width <= 720 ? 1 : 2;
        }

        viewModel.Columns = columns;
    }
}
