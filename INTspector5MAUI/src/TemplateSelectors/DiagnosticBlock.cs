/*
 * Base for the blocks of a module page, holding the bindable state every block shares: title,
 * waiting indicator, title visibility, item collection and column count. Each setter stores a new
 * value only when it differs from the current one and then raises PropertyChanged through
 * OnPropertyChanged, which takes the property name from CallerMemberName. Subclasses add their own
 * properties the same way, and the block's type decides which template ModuleTemplateSelector
 * picks for it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.TemplateSelectors
{
    /// <summary>
    /// Parent-Klasse für die Blöcke einer Modulseite (Titel, Warteanzeige, Elemente und Spaltenanzahl)
    /// </summary>
    public abstract class DiagnosticBlock : IModuleBlock, INotifyPropertyChanged
    {
        private static readonly string TAG = "INTspector5MAUI.TemplateSelectors.DiagnosticBlock";

        #region Eigenschaften
        /// <summary>
        /// Der Blocktitel
        /// </summary>
        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                try
                {
                    // Skipping equal values keeps bindings from receiving redundant notifications;
                    // the comparison is ordinal, so a change in case alone still notifies.
                    if (_title == value) return;
                    _title = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".Title", ex);
                }
            }
        }

        /// <summary>
        /// Warteanzeige im Blocktitel
        /// </summary>
        private bool _isWaiting;
        public bool IsWaiting
        {
            get => _isWaiting;
            set
            {
                try
                {
                    // Same guard as Title: setting the current state again raises nothing.
                    if (_isWaiting == value) return;
                    _isWaiting = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".IsWaiting", ex);
                }
            }
        }

        /// <summary>
        /// Sichtbarkeit des Blocktitels
        /// </summary>
        private bool _isTitleVisible = true;
        /// <summary>
        /// Titles are shown unless a block hides them.
        /// </summary>
        public bool IsTitleVisible
        {
            get => _isTitleVisible;
            set
            {
                try
                {
                    if (_isTitleVisible == value) return;
                    _isTitleVisible = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".IsTitleVisible", ex);
                }
            }
        }

        /// <summary>
        /// Die Elemente des Blocks
        /// </summary>
        private ObservableCollection<ModuleItem> _items = new();
        /// <summary>
        /// Starts as an empty collection, so bindings do not see null unless a caller assigns it.
        /// </summary>
        public ObservableCollection<ModuleItem> Items
        {
            get => _items;
            set
            {
                try
                {
                    // Reference comparison: adding or removing items raises the collection's own
                    // events, while only a different collection instance triggers this
                    // notification.
                    if (_items == value) return;
                    _items = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".Items", ex);
                }
            }
        }

        /// <summary>
        /// Die Spaltenanzahl, in der die Elemente angezeigt werden
        /// </summary>
        private int _columns = 1;
        /// <summary>
        /// Defaults to a single column.
        /// </summary>
        public int Columns
        {
            get => _columns;
            set
            {
                try
                {
                    if (_columns == value) return;
                    _columns = value;
                    OnPropertyChanged();
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".Columns", ex);
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Without an argument the caller's member name becomes the property name, e.g. "Columns"
        /// from the Columns setter; a null handler means no listener and nothing is raised.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string? n = null)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(n));
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnPropertyChanged", ex);
            }
        }
        #endregion
    }
}
