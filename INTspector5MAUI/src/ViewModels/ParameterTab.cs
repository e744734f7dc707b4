/*
 * ParameterTab holds a fixed id and title for one tab and raises PropertyChanged only when
 * IsSelected actually changes. ParameterOverviewVm turns a list of parameter groups into two
 * blocks: first a module block with one entry per group, then a button block with cancel and,
 * outside the demo connection, send. In both classes every setter, constructor and notification
 * catches its own exceptions and logs them through INTError.ErrEintrag, tagged with the class's
 * full type name, so errors never reach the binding layer.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels;

public sealed class ParameterTab : INotifyPropertyChanged {
    public int Id { get; }
    public string Title { get; }

    private bool _isSelected;
    public bool IsSelected {
        get => _isSelected;
        set {
            try {
            // Returning early on an equal value avoids redundant notifications when a binding
            // writes back the value it just read.
            if (_isSelected == value) return;
            _isSelected = value;
            OnPropertyChanged();
            } catch (Exception ex) {
                INTError.ErrEintrag(TAG + ".ParameterTab", ex);
            }
        }
    }

    public ParameterTab(int id, string title) {
        try {
            Id = id;
            Title = title;
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".ParameterTab", ex);
        }
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    void OnPropertyChanged([CallerMemberName] string? n = null) {
        try {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".ParameterTab", ex);
        }
    }

    /// <summary>
    /// The full type name serves as the log prefix, and each catch block appends a member label to
    /// it.
    /// </summary>
    static readonly string TAG = typeof(ParameterTab).FullName!;
}

public sealed class ParameterOverviewVm : INotifyPropertyChanged {
    /// <summary>
    /// Blocks are added only at the end of the constructor, so if building fails partway, the
    /// collection stays empty instead of half filled.
    /// </summary>
    public ObservableCollection<INTspector5MAUI.TemplateSelectors.ParameterOverviewBlock> Blocks { get; } = [];

    public ParameterOverviewVm( List<XamarinDatalayerPCL.DBs.DAOParaGroup> groups) {
        try {
            INTspector5MAUI.TemplateSelectors.ModuleItemOverviewBlock modules = new INTspector5MAUI.TemplateSelectors.ModuleItemOverviewBlock();
            for (int i = 0; i < groups.Count; i++) {
                // Modules keep the input order of groups, and each one carries Gruppe_ID so a
                // selection can be mapped back to its group.
                modules.Modules.Add(new INTspector5MAUI.TemplateSelectors.ModulOverviewItem() { ModuleName = App.mDataCentral.GetLocalizedString(groups[i].Uebersetzungs_ID), ID = groups[i].Gruppe_ID });
            }
            INTspector5MAUI.TemplateSelectors.ParameterOverviewButtonBlock buttons = new INTspector5MAUI.TemplateSelectors.ParameterOverviewButtonBlock();
            buttons.Buttons.Add(new INTspector5MAUI.TemplateSelectors.ButtonOverviewItem() { Title = App.mDataCentral.GetLocalizedString("b_Cancel"), Key = "cancel" });
            // In the demo connection the button block holds only cancel.
            if (App.mDataCentral.GetConnectTyp() != XamarinDatalayerPCL.Enums.EnumConnectTyp.EN_INTspectorDemo) {
                buttons.Buttons.Add(new INTspector5MAUI.TemplateSelectors.ButtonOverviewItem() { Title = App.mDataCentral.GetLocalizedString("b_SendParameter"), Key = "send" });
            }
            Blocks.Add(modules);
            Blocks.Add(buttons);
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".ParameterOverviewVm", ex);
        }
    }
    public event PropertyChangedEventHandler? PropertyChanged;
    void OnPropertyChanged([CallerMemberName] string? n = null) {
        try {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".ParameterOverviewVm", ex);
        }
    }

    static readonly string TAG = typeof(ParameterOverviewVm).FullName!;
}
