/*
 * Builds the diagnostic overview of one page. The constructor first collects the page's reference
 * values, ordered by position, into a single module block. It then loads the page's value blocks
 * through a DiagnosticViewVm and wraps each of them as an overview block after it. Dispose
 * releases the reference entries and that view model. Failures are logged rather than thrown, so a
 * failed constructor can leave Modules partly filled and _values null.
 */
using System.Collections.ObjectModel;
using INTspector5MAUI.TemplateSelectors;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels;

/// <summary>
/// Übersicht der Diagnose: Verweise auf die Module (Anzeigetyp 1 und 54) und die übrigen Werte der Seite
/// </summary>
public sealed class DiagnosticOverviewVm : IDisposable {
    /// <summary>
    /// After a successful constructor, the first entry is the reference block and each later entry
    /// mirrors one value block, in that order.
    /// </summary>
    public ObservableCollection<DiagnosticOverviewBlock> Modules { get; } = [];

    /// <summary>
    /// Die Werte-Blöcke der Seite, aufgebaut wie in einer Modulseite
    /// </summary>
    private readonly DiagnosticViewVm _values;

    public DiagnosticOverviewVm(DAOPage page) {
        try {
            DiagnosticModuleOverviewBlock modules = new DiagnosticModuleOverviewBlock() { Title = page.seitenTitel };
            // Only Verweis and StatusVerweis values become entries here. StatusVerweis picks the
            // status variant.
            foreach (DAODisplayValue v in page.werte.Where(x => x.anzeigeTyp == (int)EnumDisplayTyp.Verweis || x.anzeigeTyp == (int)EnumDisplayTyp.StatusVerweis).OrderBy(x => x.positionAufSeite)) {
                if (v.anzeigeTyp == (int)EnumDisplayTyp.StatusVerweis)
                    modules.Modules.Add(new DiagnosticOverviewStatusVerweis(v));
                else
                    modules.Modules.Add(new DiagnosticOverviewVerweis(v));
            }
            Modules.Add(modules);

            _values = new DiagnosticViewVm(page.id, 1);
            foreach (IModuleBlock block in _values.Blocks) {
                // The overview block takes the module block's Items collection itself, so it shows
                // whatever that collection holds.
                Modules.Add(new DiagnosticValueOverviewBlock() { Title = block.Title, IsTitleVisible = block.IsTitleVisible, Values = block.Items });
            }
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".DiagnosticOverviewVm", ex);
        }
    }

    /// <summary>
    /// Only the reference entries are disposed one by one. The value blocks belong to _values and
    /// go with it.
    /// </summary>
    public void Dispose() {
        try {
            foreach (var block in Modules.OfType<DiagnosticModuleOverviewBlock>())
                foreach (var item in block.Modules)
                    item.Dispose();
            // The null check covers a constructor that failed before _values was assigned.
            _values?.Dispose();
        } catch (Exception ex) {
            INTError.ErrEintrag(TAG + ".Dispose", ex);
        }
    }

    static readonly string TAG = typeof(DiagnosticOverviewVm).FullName!;
}
