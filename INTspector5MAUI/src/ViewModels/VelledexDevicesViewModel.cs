/*
 * Holds the state of a compressor search popup: the search text, a switch choosing the sort key,
 * and the list of found devices shown by the view. The switch value is read from the preference
 * "Sortierung" at creation and written back on every call of ToggleChanged. ToggleChanged also
 * updates the localized sort label and re-sorts CompressorList. The search command stores its text
 * and re-sorts, while the tap, cancel and back commands close the topmost popup through
 * MopupService.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Mopups.Services;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// ViewModel der Verdichter-Suche (Popup VelledexDevices): Suchfeld, Sortierung und Liste der gefundenen Verdichter
    /// </summary>
    public class VelledexDevicesViewModel : INotifyPropertyChanged
    {
        private static readonly string TAG = "INTspector5MAUI.ViewModels.VelledexDevicesViewModel";

        #region Eigenschaften
        private string _sBEntry = "";
        public string sBEntry
        {
            get => _sBEntry;
            set => SetProperty(ref _sBEntry, value);
        }

        public string sBPlaceholder { get; }

        public int sBSuchfeldLength { get; } = int.MaxValue;

        public string lSortBy { get; }

        private string _sortierung = "";
        public string Sortierung
        {
            get => _sortierung;
            set => SetProperty(ref _sortierung, value);
        }

        /// <summary>
        /// The initial switch state comes from the stored preference, falling back to
        /// App.SortierDefault, so the last chosen order is restored when the view model is created
        /// again.
        /// </summary>
        private bool _isToggledSwitch = Preferences.Get("Sortierung", App.SortierDefault);
        public bool IsToggledSwitch
        {
            get => _isToggledSwitch;
            set
            {
                try
                {
                    // ToggleChanged runs only when the value really changes, so setting the same
                    // state again neither writes the preference nor re-sorts.
                    if (SetProperty(ref _isToggledSwitch, value))
                    {
                        ToggleChanged(value);
                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".IsToggledSwitch", ex);
                }
            }
        }

        /// <summary>
        /// Die gefundenen Verdichter
        /// </summary>
        public ObservableCollection<DeviceViewModel> CompressorList { get; } = new();

        public ICommand PerformSearch { get; }
        public ICommand TapCommand { get; }
        public ICommand bCancelClicked { get; }
        public ICommand bBackClicked { get; }
        #endregion

        #region Konstruktor
        /// <summary>
        /// Konstruktor der Verdichter-Suche
        /// </summary>
        /// <param name="serialNumber">Seriennummer, mit der die Suche vorbelegt wird</param>
        public VelledexDevicesViewModel(string serialNumber)
        {
            try
            {
                // Set through the property, so a change notification is raised here even though no
                // handler is attached yet.
                sBEntry = serialNumber;
                sBPlaceholder = App.mDataCentral.GetLocalizedString("b_SerialNumber");
                lSortBy = App.mDataCentral.GetLocalizedString("b_SortBy");

                PerformSearch = new Command<string>(text =>
                {
                    try
                    {
                        sBEntry = text ?? "";
                        Sort();
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".PerformSearch", ex);
                    }
                });

                // A null item is ignored; any other tapped item just closes the topmost popup, and
                // its value is not used here.
                TapCommand = new Command<DeviceViewModel>(async item =>
                {
                    try
                    {
                        if (item == null) return;
                        await MopupService.Instance.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".TapCommand", ex);
                    }
                });

                bCancelClicked = new Command(async () =>
                {
                    try
                    {
                        await MopupService.Instance.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".bCancelClicked", ex);
                    }
                });

                bBackClicked = new Command(async () =>
                {
                    try
                    {
                        await MopupService.Instance.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".bBackClicked", ex);
                    }
                });

                // Applies the restored switch state once: it writes the preference back, sets the
                // Sortierung label, which is otherwise empty, and sorts the list.
                ToggleChanged(IsToggledSwitch);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".VelledexDevicesViewModel", ex);
            }
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Sortierung nach Artikelname oder Artikelnummer
        /// </summary>
        private void ToggleChanged(bool val)
        {
            try
            {
                Preferences.Set("Sortierung", val);
                // true sorts by ITDSC under the label b_SortDeviceName, false by CSITNR under
                // b_SortArticleNumber; Sort reads IsToggledSwitch rather than val, and the two are
                // equal when called from the setter or the constructor.
                Sortierung = val
                    ? App.mDataCentral.GetLocalizedString("b_SortDeviceName")
                    : App.mDataCentral.GetLocalizedString("b_SortArticleNumber");
                Sort();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ToggleChanged", ex);
            }
        }

        private void Sort()
        {
            try
            {
                // ToList materializes the sorted copy before Clear; OrderBy is lazy, so clearing
                // first would leave nothing to enumerate and empty the list. OrderBy is stable, so
                // items with equal keys keep their relative order.
                var sorted = IsToggledSwitch
                    ? CompressorList.OrderBy(x => x.ITDSC).ToList()
                    : CompressorList.OrderBy(x => x.CSITNR).ToList();
                // Clearing and re-adding keeps the same collection instance the view is bound to,
                // raising one reset notification and then one add notification per item.
                CompressorList.Clear();
                foreach (var item in sorted)
                {
                    CompressorList.Add(item);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Sort", ex);
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? n = null)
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

        /// <summary>
        /// Returns whether the value changed, which callers such as IsToggledSwitch use to run
        /// follow-up work only on a real change; the compiler fills in the property name from the
        /// calling member.
        /// </summary>
        private bool SetProperty<T>(ref T field, T value, [CallerMemberName] string? n = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(n);
            return true;
        }
        #endregion
    }
}
