/*
 * A selectable tab with a fixed id and title that notifies bindings when its selection changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels;

public sealed class DiagnosticTab : INotifyPropertyChanged {
    public int Id { get; }
    public string Title { get; }

    private bool _isSelected;
    public bool IsSelected {
        get => _isSelected;
        set {
            try {
            // Setting the same value returns early, so re-selecting a tab raises no event.
            if (_isSelected == value) return;
            _isSelected = value;
            OnPropertyChanged();
            } catch (Exception ex) {
                INTError.ErrEintrag(TAG + ".DiagnosticTab", ex);
            }
        }
    }

    public DiagnosticTab(int id, string title) {
        try {
            Id = id;
            Title = title;
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".DiagnosticTab", ex);
        }
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// CallerMemberName fills n with the calling property's name, for example "IsSelected" when
    /// called from that setter.
    /// </summary>
    void OnPropertyChanged([CallerMemberName] string? n = null) {
        try {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".DiagnosticTab", ex);
        }
    }

    static readonly string TAG = typeof(DiagnosticTab).FullName!;
}
