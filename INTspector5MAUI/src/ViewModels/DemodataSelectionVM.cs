/*
 * Demo device selection with a sort switch. The switch value is kept in the "Sortierung"
 * preference. Each change writes the preference, updates the switch label and rebuilds Blocks as
 * one ModuleDoubleRowBlock of device buttons. LoadDemoDevice joins a device's demo telegrams into
 * one ASCII stream, resets the data central to a DEMO connection, pushes the Wait page, feeds the
 * stream in like kdd data, and finally closes every open popup.
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using Mopups.Services;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Auswahl eines Demogeräts der Datenbank; das gewählte Gerät wird aus seinen Demotelegrammen aufgebaut
    /// </summary>
    public class DemodataSelectionVM : BaseVM, IAppThemeChanged
    {
        static readonly string TAG = "INTspector5MAUI.ViewModels.DemodataSelectionVM";

        /// <summary>
        /// Starts from the stored preference, so the switch shows the last chosen sort order.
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
                    // ToggleChanged runs on every set, even when the value is unchanged, so the
                    // list is then rebuilt as well.
                    this.ToggleChanged(value);
                }
                catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".IsToggledSwitch", ex); }
            }
        }

        private bool _IsEnabledSwitch = true;
        public bool IsEnabledSwitch
        {
            get { return this._IsEnabledSwitch; }
            set
            {
                try { SetProperty(ref this._IsEnabledSwitch, value); }
                catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".IsEnabledSwitch", ex); }
            }
        }

        private string _TextSortierung = "ABCD";
        public string TextSortierung
        {
            get { return this._TextSortierung; }
            set
            {
                try { SetProperty(ref this._TextSortierung, value); }
                catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".TextSortierung", ex); }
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
                    // Only blocks that are DiagnosticBlock get the new count. Other blocks keep
                    // the Columns value they were built with.
                    foreach (DiagnosticBlock diagnosticBlock in this.Blocks.OfType<DiagnosticBlock>())
                    {
                        diagnosticBlock.Columns = Columns;
                    }
                }
                catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".Columns", ex); }
            }
        }

        public ObservableCollection<IModuleBlock> Blocks { get; } = new ObservableCollection<IModuleBlock>();

        public ICommand DeviceTappedCommand { get; }

        public DemodataSelectionVM()
        {
            try
            {
                this.DeviceTappedCommand = new Command<DAODemoDeviceList>(this.OnDeviceTapped);

                // Called directly because the field already holds this value. This builds the
                // first list and writes the preference back.
                this.ToggleChanged(Preferences.Get("Sortierung", App.SortierDefault));
            }
            catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".DemodataSelectionVM", ex); }
        }

        void ToggleChanged(bool val)
        {
            try
            {
                // SetItemSource reads this preference again, so it must be stored before the
                // rebuild.
                Preferences.Set("Sortierung", val);

                if (!val)
                {
                    this.TextSortierung = App.mDataCentral.GetLocalizedString("b_SortArticleNumber");
                }
                else
                {
                    this.TextSortierung = App.mDataCentral.GetLocalizedString("b_SortDeviceName");
                }

                this.SetItemSource();
            }
            catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".ToggleChanged", ex); }
        }

        /// <summary>
        /// Die Demogeräte der App-Variante, nach Name oder Artikelnummer sortiert
        /// </summary>
        private void SetItemSource()
        {
            try
            {
                // Cleared first. If the database call throws, Blocks stays empty and the error is
                // logged.
                this.Blocks.Clear();

                bool isSortierungName = Preferences.Get("Sortierung", App.SortierDefault);
                var list = App.mDataCentral.diagnosticDB.GetDemoDevices(isSortierungName, Preferences.Get(App.keyVariante, App.VarianteDefault));

                ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                {
                    Title = App.mDataCentral.GetLocalizedString("b_DemodataSelection"),
                    Columns = this.Columns
                };

                if (list != null)
                {
                    foreach (var item in list)
                    {
                        // The name sort passes ArtikelName first and ArtikelNr second, the article
                        // number sort swaps them. The device object is passed as well for the tap.
                        if (isSortierungName)
                        {
                            block.Items.Add(new ButtonUpperLowerDemo(item.ArtikelName, item.ArtikelNr, item));
                        }
                        else
                        {
                            block.Items.Add(new ButtonUpperLowerDemo(item.ArtikelNr, item.ArtikelName, item));
                        }
                    }
                }

                this.Blocks.Add(block);
            }
            catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".SetItemSource", ex); }
        }

        private async void OnDeviceTapped(DAODemoDeviceList item)
        {
            await LoadDemoDevice(item);
        }

        /// <summary>
        /// Baut das Demogerät item aus seinen Demotelegrammen auf (wie eine kdd-Datei): Warteseite, dann das Gerätemenü
        /// </summary>
        internal static async Task LoadDemoDevice(DAODemoDeviceList item)
        {
            // A null item returns before any popup is shown.
            if (item == null)
                return;

            try
            {
                await PopupHelper.PopUpInfobox(
                    App.mDataCentral.GetLocalizedString("b_Wait"),
                    App.mDataCentral.GetLocalizedString("b_LoadingDevice"));

                // Each telegram is followed by "\r\n". For example, entries "A" and "B" give
                // "A\r\nB\r\n".
                StringBuilder telegramme = new StringBuilder();
                foreach (DAODemoData demoData in App.mDataCentral.diagnosticDB.GetDemoData(item.DemoGeraete_ID))
                {
                    telegramme.Append(demoData.Wert);
                    telegramme.Append("\r\n");
                }
                // Encoding.ASCII turns any non-ASCII character into '?'.
                MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(telegramme.ToString()));

                // The data central is reset and switched to DEMO before the Wait page appears and
                // before the stream is handed over.
                App.mDataCentral.Offset = 0;
                App.mDataCentral.Init();
                App.mDataCentral.SetConnectTyp(EnumConnectTyp.DEMO);
                await App.Navigation.PushAsync(new Wait());

                App.mDataCentral.SetkddData(stream);
                App.mDataCentral.SetDAODeviceSimpleDemo(App.mDataCentral.GetActualDevice());
                // Needs the active device just set by SetDAODeviceSimpleDemo.
                App.mDataCentral.GetActiveDAODeviceSimple().LapCounter = 10; // Standardwert, solange nichts gewählt ist (wie beim Öffnen einer kdd-Datei)
            }
            catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionVM.TAG + ".LoadDemoDevice", ex); }

            // Outside the try, so the wait popup is closed even when loading failed. The loop
            // repeats until the popup stack is empty.
            while (MopupService.Instance.PopupStack.Count > 0)
            {
                await MopupService.Instance.PopAllAsync(true);
            }
        }

        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }
    }
}
