/*
 * Holds one LED of the flash code decoder: a fixed position index and an on/off state that
 * notifies bindings when it changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels;

/// <summary>
/// Eine LED des Blinkcode-Dekodierers
/// </summary>
public sealed class LedItemVm : INotifyPropertyChanged {
    /// <summary>
    /// Set once in the constructor and never changed afterwards.
    /// </summary>
    public int Index { get; }

    private bool _isOn;
    public bool IsOn {
        get => _isOn;
        set {
            try {
            // An unchanged value returns early, so refreshing every LED fires events only for LEDs
            // whose state really changes.
            if (_isOn == value) return;
            _isOn = value;
            OnPropertyChanged();
            } catch (Exception ex) {
                INTError.ErrEintrag(TAG + ".LedItemVm", ex);
            }
        }
    }

    public LedItemVm(int index) {
        try {
            Index = index;
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".LedItemVm", ex);
        }
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// CallerMemberName supplies "IsOn" when this is called from that setter.
    /// </summary>
    void OnPropertyChanged([CallerMemberName] string? n = null) {
        try {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".LedItemVm", ex);
        }
    }

    static readonly string TAG = typeof(LedItemVm).FullName!;
}
