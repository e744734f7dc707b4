/*
 * Supplies bindable state for a help popup: fixed title and text, a notifying column count and
 * button list, and a command passing the pressed button's key to a close callback.
 */
using Mopups.Pages;
using Mopups.Services;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace INTspector5MAUI.Pages.PopupPages;

public sealed class HelpPopupVm : INotifyPropertyChanged
{
    private int _columns = 1;
    private ObservableCollection<ButtonItem> _buttons = new();

    public string Title { get; }
    public string Text { get; }

    public int Columns
    {
        get => _columns;
        // Skips the notification when the value is unchanged, so bindings refresh only on real
        // changes.
        set { if (_columns == value) return; _columns = value; OnPropertyChanged(); }
    }

    public ICommand ButtonCommand { get; }

    public ObservableCollection<ButtonItem> Buttons
    {
        get => _buttons;
        set
        {
            if (ReferenceEquals(_buttons, value)) return;
            // A null assignment becomes an empty collection, so bindings never see null.
            _buttons = value ?? new ObservableCollection<ButtonItem>();
            OnPropertyChanged();
        }
    }

    public HelpPopupVm(
        PopupPage popup,
        string title,
        string text,
        ObservableCollection<ButtonItem> buttons,
        Func<string, Task> closeWithResultAsync)
    {
        Title = title;
        Text = text;
        Buttons = buttons ?? new();

        // The command parameter is the pressed button's key, handed to the callback as the popup's
        // close result.
        ButtonCommand = new Command<string>(async key => await closeWithResultAsync(key));
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? name = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

}
