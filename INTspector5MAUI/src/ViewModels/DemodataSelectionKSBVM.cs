/*
 * Demo device selection for the DRASATOR variant. The constructor reads the demo devices once from
 * the diagnostic database, using the stored sort preference and app variant, and fills
 * DemoDevices. There is no sort switch, so the list is never rebuilt. A tapped tile is handed to
 * DemodataSelectionVM.LoadDemoDevice, which does the loading for both variants.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using INTspector5MAUI.Interfaces;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Auswahl eines Demogeräts in der Variante DRASATOR (Kacheln mit dem Gerätenamen, ohne Sortierschalter)
    /// </summary>
    public class DemodataSelectionKSBVM : BaseVM, IAppThemeChanged
    {
        static readonly string TAG = "INTspector5MAUI.ViewModels.DemodataSelectionKSBVM";

        private int _columns = 2;
        public int Columns
        {
            get => this._columns;
            set
            {
                try { SetProperty(ref this._columns, value); }
                catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionKSBVM.TAG + ".Columns", ex); }
            }
        }

        /// <summary>
        /// Filled only in the constructor.
        /// </summary>
        public ObservableCollection<DAODemoDeviceList> DemoDevices { get; } = new ObservableCollection<DAODemoDeviceList>();

        public ICommand DeviceTappedCommand { get; }

        public DemodataSelectionKSBVM()
        {
            try
            {
                this.DeviceTappedCommand = new Command<DAODemoDeviceList>(this.OnDeviceTapped);

                // The "Sortierung" preference is only read here. Its value comes from the other
                // selection page, or from App.SortierDefault when none is stored.
                var list = App.mDataCentral.diagnosticDB.GetDemoDevices(Preferences.Get("Sortierung", App.SortierDefault), Preferences.Get(App.keyVariante, App.VarianteDefault));
                // With a null list the collection stays empty.
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        this.DemoDevices.Add(item);
                    }
                }
            }
            catch (Exception ex) { INTError.ErrEintrag(DemodataSelectionKSBVM.TAG + ".DemodataSelectionKSBVM", ex); }
        }

        private async void OnDeviceTapped(DAODemoDeviceList item)
        {
            // The static loader shows the wait popup, builds the device and closes all popups.
            await DemodataSelectionVM.LoadDemoDevice(item);
        }

        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }
    }
}
