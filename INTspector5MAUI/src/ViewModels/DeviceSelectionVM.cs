/*
 * Backs a device-selection page: it reads the device list from the diagnostic database and groups
 * it into blocks, either by article name or by the first four characters of the article number.
 * The choice comes from the persisted "Sortierung" preference, which the toggle switch writes. The
 * search command filters the same list by a case-insensitive substring and shows a single block,
 * and clearing the search bar restores the grouped view. Tapping a device shows a wait popup, sets
 * up an active device in App.mDataCentral, splits names containing "/" into two devices, and opens
 * the Wait page. After every rebuild the current Columns value is copied into the blocks that are
 * DiagnosticBlocks.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;


using global::INTspector5MAUI.Helpers;
using global::INTspector5MAUI.Interfaces;
using global::INTspector5MAUI.Pages;
using global::INTspector5MAUI.TemplateSelectors;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

using Mopups.Services;

using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    internal class DeviceSelectionVM : BaseVM, IAppThemeChanged
    {
        /// <summary>
        /// Starts from the same "Sortierung" preference the constructor and the list builders read:
        /// true means sort and search by article name, false means by article number.
        /// </summary>
        private bool _IsToggledSwitch = Preferences.Get("Sortierung", App.SortierDefault);
        public bool IsToggledSwitch
        {
            get { return this._IsToggledSwitch; }
            set
            {
                try
                {
                    SetProperty(ref this._IsToggledSwitch, value);
                    // ToggleChanged runs on every assignment, even when SetProperty finds the
                    // value unchanged, so each set writes the preference and rebuilds the list.
                    this.ToggleChanged(value);
                }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private bool _IsEnabledSwitch = true;
        public bool IsEnabledSwitch
        {
            get { return this._IsEnabledSwitch; }
            set
            {
                try { SetProperty(ref this._IsEnabledSwitch, value); }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        /// <summary>
        /// The constructor's ToggleChanged call replaces this and TextSearch with localized labels,
        /// so the initial text stays only if that call fails.
        /// </summary>
        private string _TextSortierung = "ABCD";
        public string TextSortierung
        {
            get { return this._TextSortierung; }
            set
            {
                try { SetProperty(ref this._TextSortierung, value); }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private string _TextSearch = "ABCD";
        public string TextSearch
        {
            get { return this._TextSearch; }
            set
            {
                try { SetProperty(ref this._TextSearch, value); }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private Command _CmdSearchCommand;
        public Command CmdSearchCommand
        {
            get { return this._CmdSearchCommand; }
            set
            {
                try { SetProperty(ref this._CmdSearchCommand, value); }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private string _TextSearchBar;
        public string TextSearchBar
        {
            get { return this._TextSearchBar; }
            set
            {
                try
                {
                    if (this._TextSearchBar == value)
                    {
                        return;
                    }
                    if (SetProperty(ref this._TextSearchBar, value))
                    {
                        // Only null, empty or whitespace text rebuilds the full grouped list here;
                        // other text waits for CmdSearchCommand to filter.
                        if (String.IsNullOrWhiteSpace(this._TextSearchBar))
                        {
                            SetItemSoruce();
                        }
                    }
                }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private bool _IsEnabledSearchBar = true;
        public bool IsEnabledSearchBar
        {
            get { return this._IsEnabledSearchBar; }
            set
            {
                try { SetProperty(ref this._IsEnabledSearchBar, value); }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private int _columns = 2;
        public int Columns
        {
            get => this._columns;
            set
            {
                try
                {
                    SetProperty(ref this._columns, value);
                    // Copies the new count into blocks that already exist, so the layout follows
                    // without rebuilding the list.
                    if (this.Blocks != null)
                    {
                        foreach (DiagnosticBlock diagnosticBlock in this.Blocks.OfType<DiagnosticBlock>())
                        {
                            diagnosticBlock.Columns = Columns;
                        }
                    }
                }
                catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
            }
        }

        private ObservableCollection<IModuleBlock> _blocks = new ObservableCollection<IModuleBlock>();
        public ObservableCollection<IModuleBlock> Blocks
        {
            get => this._blocks;
            set
            {
                // SearchCommand assigns a new collection here, and SetItemSoruce later clears and
                // refills whichever collection is current.
                if (this._blocks == value)
                {
                    return;
                }

                SetProperty(ref this._blocks, value);
            }
        }

        public ICommand DeviceTappedCommand { get; }

        static readonly string TAG = "INTspector5MAUI.ViewModels.DeviceSelectionVM";

        public DeviceSelectionVM()
        {
            try
            {
                this.CmdSearchCommand = new Command(this.SearchCommand);
                this.IsEnbTappedDatamanagement = false; // das Angebot der Seite (INT_FILE, ZIP) hat in der Datenverwaltung keine Aktion (README)

                this.DeviceTappedCommand = new Command<DAODeviceList>(this.OnDeviceTapped);

                // Fills the labels and Blocks at construction; the backing field already holds the
                // same stored value, so the IsToggledSwitch setter is not used.
                this.ToggleChanged(Preferences.Get("Sortierung", App.SortierDefault));
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".DeviceSelectionVM", ex); }
        }

        void ToggleChanged(bool val)
        {
            try
            {
                // Must come before SetItemSoruce, which reads the preference rather than this
                // parameter; otherwise the list would be built with the old sort key.
                Preferences.Set("Sortierung", val);

                if (!val)
                {
                    this.TextSortierung = App.mDataCentral.GetLocalizedString("b_SortArticleNumber");
                    this.TextSearch = App.mDataCentral.GetLocalizedString("b_SearchArticleNumber");
                }
                else
                {
                    this.TextSortierung = App.mDataCentral.GetLocalizedString("b_SortDeviceName");
                    this.TextSearch = App.mDataCentral.GetLocalizedString("b_SearchDeviceName");
                }

                this.SetItemSoruce();
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".ToggleChanged", ex); }
        }

        /// <summary>
        /// Runs as async void from DeviceTappedCommand, so every failure is caught and logged here;
        /// a null item does nothing.
        /// </summary>
        private async void OnDeviceTapped(DAODeviceList item)
        {
            if (item == null)
                return;

            try
            {
                await PopupHelper.PopUpInfobox(
                    App.mDataCentral.GetLocalizedString("b_Wait"),
                    App.mDataCentral.GetLocalizedString("b_LoadingDevice"));

                long deviceArticleID = item.Geraete_ID;

                // Initialises the data central, adds a device, makes its returned index the active
                // device and sets its connection type to USB, all before any article data is
                // written.
                App.mDataCentral.Init();
                int geraeteIndex = App.mDataCentral.AddNewDeviceSimpleWithID(0);
                App.mDataCentral.GetSerialNumber(geraeteIndex);
                App.mDataCentral.SetAktuellesGeraet(geraeteIndex);
                App.mDataCentral.SetConnectTyp(EnumConnectTyp.TYPE_1_USB);

                // Support "Star Link Master" devices (e.g. 071 302K)
                int starLinkIndex = item.ArtikelName.IndexOf('/');
                // A slash at position 0 or no slash (-1) falls through to the single-device
                // branch.
                if (starLinkIndex > 0)
                {
                    string[] listDeviceName = new string[2];
                    string[] listDeviceNumber = new string[2];

                    // Skips one character on each side of the slash: for "A / B" the slash is at
                    // 2, so Substring(0, 1) gives "A" and Substring(4) gives "B".
                    listDeviceName[0] = item.ArtikelName.Substring(0, starLinkIndex - 1);
                    listDeviceName[1] = item.ArtikelName.Substring(starLinkIndex + 2);

                    // The article number is split with the same offsets, so it must also contain a
                    // slash with one character on each side; otherwise Substring throws and the
                    // catch logs it.
                    starLinkIndex = item.ArtikelNr.IndexOf('/');
                    listDeviceNumber[0] = item.ArtikelNr.Substring(0, starLinkIndex - 1);
                    listDeviceNumber[1] = item.ArtikelNr.Substring(starLinkIndex + 2);

                    // "/" is defined to be the separator of StarLink devices
                    for (int i = 0; i < 2; ++i)
                    {
                        // The two halves go into device slots 0 and 1, not into geraeteIndex.
                        App.mDataCentral.GetDAOGeraetSimpleAtIndex(i).ArticleName = listDeviceName[i];
                        App.mDataCentral.GetDAOGeraetSimpleAtIndex(i).ArticleNr = listDeviceNumber[i];
                    }

                    await App.Navigation.PushAsync(new Wait());
                }
                else
                {
                    App.mDataCentral.GetActiveDAODeviceSimple().ArticleNr = item.ArtikelNr;
                    App.mDataCentral.GetActiveDAODeviceSimple().ArticleName = item.ArtikelName;

                    await App.Navigation.PushAsync(new Wait());
                }

                // Runs only after the Wait page has been pushed in either branch.
                App.mDataCentral.SetDAODeviceSimpleDeviceSelection(geraeteIndex);
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".OnDeviceTapped", ex); }

            // Sits outside the try, so the info popup is removed both after success and after a
            // logged exception; it repeats until the popup stack is empty.
            while (MopupService.Instance.PopupStack.Count > 0)
            {
                await MopupService.Instance.PopAllAsync(true);
            }
        }

        /// <summary>
        /// Rebuilds Blocks from the database by sorting locally and then grouping adjacent items.
        /// Each item is compared only with the current block, so the sort is what makes equal keys
        /// adjacent.
        /// </summary>
        private void SetItemSoruce()
        {
            try
            {
                this.Blocks.Clear();
                // The database call gets the sort flag and the variant preference; a null result
                // leaves Blocks empty.
                var list = App.mDataCentral.diagnosticDB.GetDevicesForDocumentation(Preferences.Get("Sortierung", App.SortierDefault), Preferences.Get(App.keyVariante, App.VarianteDefault));

                if (list != null)
                {
                    if (Preferences.Get("Sortierung", App.SortierDefault))
                    {
                        // In name mode an item joins the current block when the block title
                        // contains its name: "Alpha", "Alpha", "Beta" gives blocks "Alpha" (2
                        // items) and "Beta" (1 item).
                        list = list.OrderBy(x => x.ArtikelName).ToList();
                        var tempDouble = new ModuleDoubleRowBlock();

                        foreach (var item in list)
                        {
                            // The first block has a null title, so the first item always opens a
                            // new block, and that empty starting block is never added because it
                            // has no items.
                            if (tempDouble.Title != null && tempDouble.Title.Contains(item.ArtikelName))
                            {
                                tempDouble.Items.Add(new ButtonUpperLowerDevice(item.ArtikelName, item.ArtikelNr, item));
                            }
                            else
                            {
                                if (tempDouble.Items.Count > 0)
                                {
                                    this.Blocks.Add(tempDouble);
                                }

                                tempDouble = new ModuleDoubleRowBlock
                                {
                                    Title = item.ArtikelName,
                                };
                                tempDouble.Items.Add(new ButtonUpperLowerDevice(item.ArtikelName, item.ArtikelNr, item));
                            }
                        }

                        // Adds the last open block; an empty list still adds one block with no
                        // title and no items.
                        this.Blocks.Add(tempDouble);
                    }
                    else
                    {
                        list = list.OrderBy(x => x.ArtikelNr).ToList();
                        var tempDouble = new ModuleDoubleRowBlock();

                        foreach (var item in list)
                        {
                            // In number mode the key is the first four characters plus " XXX", so
                            // "0713 021" and "0713 450" share the block "0713 XXX". Article
                            // numbers shorter than four characters make Substring throw, and the
                            // catch logs it with Blocks only partly filled.
                            if (tempDouble.Title != null && tempDouble.Title.Contains(item.ArtikelNr.Substring(0, 4) + " XXX"))
                            {
                                tempDouble.Title = item.ArtikelNr.Substring(0, 4) + " XXX";
                                // In number mode the number is passed to the button first and the
                                // name second, the reverse of name mode, so the sort key always
                                // comes first.
                                tempDouble.Items.Add(new ButtonUpperLowerDevice(item.ArtikelNr, item.ArtikelName, item));
                            }
                            else
                            {
                                if (tempDouble.Items.Count > 0)
                                {
                                    this.Blocks.Add(tempDouble);
                                }

                                tempDouble = new ModuleDoubleRowBlock
                                {
                                    Title = item.ArtikelNr.Substring(0, 4) + " XXX"
                                };
                                tempDouble.Items.Add(new ButtonUpperLowerDevice(item.ArtikelNr, item.ArtikelName, item));
                            }
                        }

                        this.Blocks.Add(tempDouble);
                    }
                }

                foreach (DiagnosticBlock diagnosticBlock in this.Blocks.OfType<DiagnosticBlock>())
                {
                    diagnosticBlock.Columns = this.Columns;
                }

                // Re-enables the bar that SearchCommand disables, because SearchCommand delegates
                // here when the search text is empty.
                this.IsEnabledSearchBar = true;
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".SetItemSoruce", ex); }
        }

        private void SearchCommand()
        {
            try
            {
                // The bar stays disabled while Blocks is rebuilt, and both the normal path and the
                // catch block enable it again.
                this.IsEnabledSearchBar = false;
                this.Blocks.Clear();
                var list = App.mDataCentral.diagnosticDB.GetDevicesForDocumentation(Preferences.Get("Sortierung", App.SortierDefault), Preferences.Get(App.keyVariante, App.VarianteDefault));

                // Uses IsNullOrEmpty, unlike the TextSearchBar setter, so whitespace-only text is
                // treated as a search term and matches only names or numbers that contain that
                // whitespace.
                if (String.IsNullOrEmpty(this.TextSearchBar))
                {
                    this.SetItemSoruce();
                }
                else
                {
                    // All matches go into one block titled with the search text, and assigning a
                    // new collection to Blocks raises the change for bindings.
                    var DiagBlocks = new ObservableCollection<IModuleBlock>();
                    var TempBlock = new ModuleDoubleRowBlock
                    {
                        Title = this.TextSearchBar
                    };

                    if (Preferences.Get("Sortierung", App.SortierDefault))
                    {
                        // Items with a null name are skipped, and matching ignores case, so "pump"
                        // finds "Pump 3".
                        list = list.Where(x => x.ArtikelName != null && x.ArtikelName.Contains(this.TextSearchBar, StringComparison.OrdinalIgnoreCase)).ToList();
                        foreach (var item in list)
                        {
                            TempBlock.Items.Add(new ButtonUpperLowerDevice(item.ArtikelName, item.ArtikelNr, item));
                        }
                    }
                    else
                    {
                        // In number mode the same filter runs on ArtikelNr, so "0713" finds every
                        // number containing those characters anywhere.
                        list = list.Where(x => x.ArtikelNr != null && x.ArtikelNr.Contains(this.TextSearchBar, StringComparison.OrdinalIgnoreCase)).ToList();
                        foreach (var item in list)
                        {
                            TempBlock.Items.Add(new ButtonUpperLowerDevice(item.ArtikelNr, item.ArtikelName, item));
                        }
                    }

                    DiagBlocks.Add(TempBlock);
                    this.Blocks = DiagBlocks;
                }

                foreach (DiagnosticBlock diagnosticBlock in this.Blocks.OfType<DiagnosticBlock>())
                {
                    diagnosticBlock.Columns = this.Columns;
                }

                this.IsEnabledSearchBar = true;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(DeviceSelectionVM.TAG + ".SearchCommand", ex);
                this.IsEnabledSearchBar = true;
            }
        }

        protected override void TappedHelp(string hText)
        {
            try
            {
                // The caller's text is ignored, and this page always opens its own help key.
                hText = "b_HelpTextDeviceSelection";
                base.TappedHelp(hText);
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".TappedHelp", ex); }
        }

        protected override void TappedDatamanagement()
        {
            try
            {
                // The data-management dialog offers opening INT_FILE and ZIP and offers no save
                // formats.
                List<EnumDatamanagementOpenShow> listOpen
                    = [
                        EnumDatamanagementOpenShow.INT_FILE,
                        EnumDatamanagementOpenShow.ZIP
                    ];
                List<EnumDatamanagementSaveShow> listSave = [];

                base.TappedDatamanagement(listOpen, listSave);
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceSelectionVM.TAG + ".TappedDatamanagement", ex); }
        }

        /// <summary>
        /// Theme changes need no action in this view model, so the interface member has an empty
        /// body.
        /// </summary>
        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }
    }
}
