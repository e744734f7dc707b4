/*
 * Shows a help popup with a title, text and buttons, and lets the caller await the key of the
 * button that closed it. The view model gets a close callback that sets that key and pops the
 * popup; any other way of closing yields null. The column count is recomputed whenever the size
 * changes.
 */
using INTspector5MAUI;
using INTspector5MAUI.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Mopups.Pages;
using Mopups.Services;
using System.Collections.ObjectModel;


namespace INTspector5MAUI.Pages.PopupPages;

public partial class HelpPopup : PopupPage
{
    private readonly TaskCompletionSource<string?> _tcs = new();

    public Task<string?> Result => _tcs.Task;

    private HelpPopupVm viewModel;

    public HelpPopup(string title, string text, ObservableCollection<ButtonItem> buttons)
    {
        InitializeComponent();

        BindingContext = viewModel = new HelpPopupVm(this, title, text, buttons, CloseWithResultAsync);

        CloseWhenBackgroundIsClicked = false;
        SizeChanged += OnSizeChanged;
        ChangeSize();
    }

    private async Task CloseWithResultAsync(string key)
    {
        // Setting the result first makes the later null from OnDisappearing a no-op.
        _tcs.TrySetResult(key);
        await MopupService.Instance.PopAsync(true);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _tcs.TrySetResult(null);
    }

    void OnSizeChanged(object sender, EventArgs e)
    {
        ChangeSize();
    }

    void ChangeSize()
    {
        int cols = 1;
        if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
        {
            cols = 1;
        }
        else
        {
            // Non-mobile platforms get two columns only when wider than 720, so a width of 721
            // gives 2.
            cols = (Width <= 720) ? 1 : 2;
        }
        viewModel.Columns = cols;
    }
}
