/*
 * Shows diagnostic data for the active device through a view model that SetUp creates once and
 * uses as the binding context. The constructor builds the UI, sets the title from the stored
 * variant preference, and hooks SizeChanged so the column count follows the page width. When the
 * page is unloaded, live data is re-initialised for the actual device unless the active device
 * reports it active, and the view model's resources are released. On disappearing, the view
 * model's theme handler is detached. Each lifecycle step catches its exceptions and logs them
 * under TAG plus the method name.
 */
using INTspector5MAUI.ContentViews;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.ViewModels;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Misc;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;

namespace INTspector5MAUI.Pages
{
    public partial class DiagnosticData : ContentPage
    {
        /// <summary>
        /// Prefix for error log entries, so a failure in SetUp is logged as
        /// "INTspector5MAUI.Pages.DiagnosticData.SetUp".
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.Pages.DiagnosticData";

        /// <summary>
        /// Created only once, in SetUp, and shared as BindingContext; ChangeSize and OnDisappearing
        /// both dereference it.
        /// </summary>
        private DiagnosticDataVM viewModel;

        private bool IsInitListView = false;
        private VerticalStackLayout? _currentlyOpenDetail;

        private IDispatcherTimer SendVentilModeTimer;
        private IDispatcherTimer DiagnosticDataTimer;
        private int VentilMode = 0;
        private List<bool> PageLoaded = new List<bool>();
        private long timcounter = 0;

        private readonly Microsoft.Maui.Graphics.Color[] liveColors =
        [
            Colors.LightSkyBlue,
            Colors.Firebrick,
            Colors.Gold,
            Colors.ForestGreen,
            Colors.DarkBlue,
            Colors.PaleVioletRed,
            Colors.Purple,
            Colors.Sienna,
            Colors.Orange,
            Colors.LightSeaGreen,
            Colors.Red,
            Colors.Green,
            Colors.Blue,
            Colors.BlueViolet,
            Colors.Brown,
            Colors.CadetBlue,
            Colors.Crimson,
            Colors.ForestGreen,
            Colors.DarkOrange,
            Colors.Lime
        ];
        private DAODeviceSimpleNew device = new DAODeviceSimpleNew();
        private string LogPfad = "";
        private string ActiveLogFile = "";
        private int Zeitraster = 3000;

        public DiagnosticData()
        {
            try
            {
                InitializeComponent();
                // SetUp must come before ChangeSize, which writes to viewModel and would throw on
                // a null view model.
                SetUp();
                SizeChanged += OnSizeChanged;
                // Before layout Width is usually not positive, so this call often returns early
                // and the SizeChanged handler sets the real column count later.
                ChangeSize();

                // die Seite ist verlassen: die Live-Daten beginnen neu, wenn nicht aufgezeichnet wird
                Unloaded += (_, __) =>
                {
                    if (!App.mDataCentral.GetActiveDAODeviceSimple().IsLiveDataActive)
                        App.mDataCentral.InitLiveData(App.mDataCentral.GetActualDevice());
                    (BindingContext as IDisposable)?.Dispose();
                    (BindingContext as DiagnosticDataVM)?.DisposeModuleCaches();
                };
            }
            catch (Exception exc)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticData", exc);
            }
        }

        private void OnSizeChanged(object? sender, EventArgs e) => ChangeSize();

        private void ChangeSize()
        {
            // Skips the calculation until the page has a real size, so the columns are not set
            // from a zero or negative width.
            if (Width <= 0) return;

            var platform = DeviceInfo.Platform;
            // Phones stay at one column whatever their size; on Windows a width of 720 gives 1
            // column and 1024 gives 2.
            var cols = (platform == DevicePlatform.Android || platform == DevicePlatform.iOS) ? 1
                     : Width <= 720d ? 1
                     : 2;
            viewModel.Columns = cols;
        }

        private void SetUp()
        {
            try
            {
                if (viewModel == null)
                    BindingContext = viewModel = new DiagnosticDataVM();

                device = App.mDataCentral.GetActiveDAODeviceSimple();
                // A variant value not matched by any case below leaves the title unset.
                switch (Preferences.Get(App.keyVariante, App.VarianteDefault))
                {
                    case Variante.Standard:
                        if (DeviceInfo.Platform == DevicePlatform.WinUI || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                        {
                            // Only on Windows or tablets does the title also show the article
                            // number and serial number, joined as "title - article : serial".
                            viewModel.Title = App.mDataCentral.GetLocalizedString("b_DiagnosticData") + " - " + device.ArticleNr + " : " + device.dAODevice.Seriennr.ToString();
                        }
                        else viewModel.Title = App.mDataCentral.GetLocalizedString("b_DiagnosticData");
                        break;
                    case Variante.JALLANIA:
                    case Variante.DRASATOR:
                    case Variante.HDPure:
                    case 7:
                        viewModel.Title = App.mDataCentral.GetLocalizedString("b_DiagnosticData");
                        break;
                }

            }
            catch (Exception exc)
            {

                INTError.ErrEintrag(TAG + ".SetUp", exc);
            }


        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception exc)
            {
                INTError.ErrEintrag(TAG + ".OnAppearing", exc);
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                // Removing the handler stops the application-wide theme event from calling into
                // this page's view model while the page is hidden.
                Application.Current!.RequestedThemeChanged -= viewModel.OnAppThemeChanged;
                base.OnDisappearing();
            }
            catch (Exception exc)
            {
                INTError.ErrEintrag(TAG + ".OnDisappearing", exc);
            }
        }
    }
}
