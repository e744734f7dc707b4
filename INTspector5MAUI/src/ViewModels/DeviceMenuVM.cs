/*
 * Builds the menu page of the active device. The constructor takes the button list of the device
 * version for the requested menu (diagnosis, parameter or device menu) and turns each button the
 * app knows into an image item in one block. Buttons without a text key are skipped, and the
 * diagnostic data button is also skipped when the device has no pages. A tap either pushes a page,
 * opens a nested menu of this same class, or first reads the parameters of a USB device and then
 * shows, exports or writes them. Data management here offers saving as kdd or kpd only.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Menü des aktiven Geräts: die Knöpfe aus DeviceMenu, DiagnoseMenu oder ParameterMenu der Geräteversion,
    /// jeder öffnet seine Seite
    /// </summary>
    public class DeviceMenuVM : BaseVM, IAppThemeChanged
    {
        private static readonly string TAG = "INTspector5MAUI.ViewModels.DeviceMenuVM";

        private int _columns = 2;
        public int Columns
        {
            get => this._columns;
            set
            {
                try
                {
                    // Only blocks that are DiagnosticBlock get the new count. The menu block keeps
                    // its initial value.
                    SetProperty(ref this._columns, value);
                    foreach (DiagnosticBlock diagnosticBlock in this.Blocks.OfType<DiagnosticBlock>())
                    {
                        diagnosticBlock.Columns = Columns;
                    }
                }
                catch (Exception ex) { INTError.ErrEintrag(DeviceMenuVM.TAG + ".Columns", ex); }
            }
        }

        public ObservableCollection<IModuleBlock> Blocks { get; } = new ObservableCollection<IModuleBlock>();

        public ICommand ButtonTappedCommand { get; }

        /// <summary>
        /// Menü menu des aktiven Geräts: DiagnosticMenu, ParameterMenu oder DeviceMenu
        /// </summary>
        public DeviceMenuVM(EnumPages menu)
        {
            try
            {
                // The help button is off on menu pages.
                this.IsEnbTappedHelp = false;
                this.ButtonTappedCommand = new Command<EnumButtonList>(this.OnButtonTapped);

                DAODeviceSimpleNew device = App.mDataCentral.GetActiveDAODeviceSimple();
                // Gerätename aus der Datenbank (ein Gerät aus Telegrammen hat nur die Artikelnummer)
                this.Title = device?.dAODeviceList?.ArtikelName ?? device?.ArticleNr;

                List<EnumButtonList> buttons = null;
                string titleKey;
                // Any value other than DiagnosticMenu or ParameterMenu shows the device menu.
                switch (menu)
                {
                    case EnumPages.DiagnosticMenu:
                        buttons = device?.dAOParaDeviceVersion?.DiagnoseMenu;
                        titleKey = "b_DiagnoseMenu";
                        break;
                    case EnumPages.ParameterMenu:
                        buttons = device?.dAOParaDeviceVersion?.ParameterMenu;
                        titleKey = "b_ParameterMenu";
                        break;
                    default:
                        buttons = device?.dAOParaDeviceVersion?.DeviceMenu;
                        titleKey = "b_DeviceMenu";
                        break;
                }

                ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                {
                    Title = App.mDataCentral.GetLocalizedString(titleKey),
                    Columns = this.Columns
                };

                // With no button list, the titled but empty block is still added.
                if (buttons != null)
                {
                    foreach (EnumButtonList button in buttons)
                    {
                        // Diagnosedaten zeigen die Seiten aus den Telegrammen des Geräts; ein Gerätetyp aus der Geräteauswahl hat keine
                        if (button == EnumButtonList.DiagnosticData && device.dAOPages == null)
                            continue;
                        string textKey = GetTextKey(button);
                        // A null key hides the button, so menu entries the app has no page for
                        // never appear.
                        if (textKey != null)
                        {
                            // The hint text is empty for buttons without a hint key.
                            block.Items.Add(new ButtomImageItem(
                                App.mDataCentral.GetLocalizedString(textKey),
                                GetHintKey(button) == null ? "" : App.mDataCentral.GetLocalizedString(GetHintKey(button)),
                                null,
                                button));
                        }
                    }
                }

                this.Blocks.Add(block);
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceMenuVM.TAG + ".DeviceMenuVM", ex); }
        }

        /// <summary>
        /// Textschlüssel des Knopfs; null für Knöpfe, zu denen die App keine Seite hat
        /// </summary>
        private static string GetTextKey(EnumButtonList button)
        {
            // FlashCode uses the documentation text, matching the DeviceDocumentation page it
            // opens.
            switch (button)
            {
                case EnumButtonList.DiagnosticData:
                    return "b_DiagnosticData";
                case EnumButtonList.DeviceInfo:
                    return "b_DeviceInformation";
                case EnumButtonList.FlashCode:
                    return "b_DeviceDocumentation";
                case EnumButtonList.DiagnoseMenu:
                    return "b_DiagnoseMenu";
                case EnumButtonList.ParameterMenu:
                    return "b_ParameterMenu";
                case EnumButtonList.ChangeSingleParameter:
                    return "b_ChangeParameter";
                case EnumButtonList.ImportParameterFile:
                    return "b_Openkpd";
                case EnumButtonList.ExportParameterFile:
                    return "b_Savekpd";
                case EnumButtonList.AIDiagnosis:
                    return "b_AIDiagnosis";
                case EnumButtonList.WriteKPFFile:
                    return "b_Savekpf";
                case EnumButtonList.ReadKPFFile:
                    return "b_Openkpf";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Schlüssel des Hinweistexts des Knopfs, null ohne Hinweis
        /// </summary>
        private static string GetHintKey(EnumButtonList button)
        {
            // Only the four file buttons carry a hint.
            switch (button)
            {
                case EnumButtonList.ImportParameterFile:
                    return "b_OpenkpdHint";
                case EnumButtonList.ExportParameterFile:
                    return "b_SavekpdHint";
                case EnumButtonList.WriteKPFFile:
                    return "b_SavekpfHint";
                case EnumButtonList.ReadKPFFile:
                    return "b_OpenkpfHint";
                default:
                    return null;
            }
        }

        private async void OnButtonTapped(EnumButtonList button)
        {
            try
            {
                switch (button)
                {
                    case EnumButtonList.DiagnosticData:
                        await App.Navigation.PushAsync(new DiagnosticData());
                        break;
                    case EnumButtonList.DeviceInfo:
                        await App.Navigation.PushAsync(new DeviceInformation());
                        break;
                    case EnumButtonList.FlashCode:
                        await App.Navigation.PushAsync(new DeviceDocumentation());
                        break;
                    case EnumButtonList.DiagnoseMenu:
                        // Nested menus open a new DeviceMenu page with the chosen menu type.
                        await App.Navigation.PushAsync(new DeviceMenu(EnumPages.DiagnosticMenu));
                        break;
                    case EnumButtonList.ParameterMenu:
                        await App.Navigation.PushAsync(new DeviceMenu(EnumPages.ParameterMenu));
                        break;
                    case EnumButtonList.ChangeSingleParameter:
                        // The parameters are read first so the page shows current device values.
                        // For connections other than USB the read returns at once and the page
                        // shows the data already held.
                        await ReadParameterAsync();
                        await App.Navigation.PushAsync(new ParameterData());
                        break;
                    case EnumButtonList.ImportParameterFile:
                        FileExternalHelper helper = new FileExternalHelper();
                        await helper.OpenKpdMenuPage();
                        break;
                    case EnumButtonList.ExportParameterFile:
                        await ReadParameterAsync();
                        // The save page is limited to kpd.
                        await App.Navigation.PushAsync(new DatamanagementFile(new List<EnumDatamanagementSaveShow> { EnumDatamanagementSaveShow.kpd }));
                        break;
                    case EnumButtonList.AIDiagnosis:
                        await App.Navigation.PushAsync(new AIDiagnosisPage());
                        break;
                    case EnumButtonList.WriteKPFFile:
                        // The parameters are read first so the file contains current values.
                        await ReadParameterAsync();
                        await this.WriteKpf();
                        break;
                    // A null or empty result from OpenKpf pushes no page.
                    case EnumButtonList.ReadKPFFile:
                        // die gelesenen Parameter zeigt die Parameterseite
                        if (!string.IsNullOrEmpty(await new FileExternalHelper().OpenKpf()))
                            await App.Navigation.PushAsync(new ParameterData());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceMenuVM.TAG + ".OnButtonTapped", ex); }
        }

        /// <summary>
        /// Schreibt die Parameter des Geräts als kpf-Datei und zeigt, wohin
        /// </summary>
        private async Task WriteKpf()
        {
            // AddKPFContent returning null skips saving. The popup then reports that no file is
            // available.
            FileExternalHelper helper = new FileExternalHelper();
            string content = helper.AddKPFContent();
            // An empty or null path also leads to the "no file" message. Otherwise the popup shows
            // the "saved at" text, a line break and the path.
            string savePath = content == null ? null : await helper.Savekpf(content);
            await PopupHelper.PopUpInfobox(
                "",
                string.IsNullOrEmpty(savePath)
                    ? App.mDataCentral.GetLocalizedString("b_NoSelectedFileAvailable")
                    : App.mDataCentral.GetLocalizedString("b_SavedAt") + Environment.NewLine + savePath,
                App.mDataCentral.GetLocalizedString("b_OK"));
        }

        /// <summary>
        /// Liest die Parameter des angeschlossenen (USB-)Geräts im Parametermodus der Datenschicht, mit Warteanzeige;
        /// das Gateway wird dazu eingeschaltet (nach dem Updater ist der Adapter getrennt)
        /// </summary>
        private static async Task ReadParameterAsync()
        {
            // The short-circuit calls SetGatewayAsync only for USB. If the gateway cannot be
            // switched on, nothing is read and no popup appears.
            if (App.mDataCentral.GetConnectTyp() != EnumConnectTyp.USB || !await App.Comm.SetGatewayAsync(true))
                return;
            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_Wait"), App.mDataCentral.GetLocalizedString("b_ParameterLesen"));
            // The flow control is set to WaitAufPara before ParaStart, so the loop below waits
            // until the data layer moves it on.
            App.mDataCentral.cC.SetFlowControl(EnumFlowControl.WaitAufPara);
            App.mDataCentral.cC.ParaStart(XamarinDatalayerPCL.Misc.Helpers.PARASTATUS.INIT, EnumFlowControl.WaitAufPara, "");
            // Polls at most 300 × 100 ms, about 30 s. After that it continues whether or not
            // reading finished.
            for (int count = 0; count < 300 && App.mDataCentral.cC.GetFlowControl() == EnumFlowControl.WaitAufPara; count++)
            {
                await Task.Delay(100);
            }
            // Closes the wait popup, and any other open popup, in both cases.
            await Mopups.Services.MopupService.Instance.PopAllAsync(true);
        }

        protected override void TappedDatamanagement()
        {
            try
            {
                // The empty open list makes the base skip the action sheet and go straight to the
                // save page with kdd and kpd.
                List<EnumDatamanagementOpenShow> listOpen = [];
                List<EnumDatamanagementSaveShow> listSave =
                    [
                        EnumDatamanagementSaveShow.kdd,
                        EnumDatamanagementSaveShow.kpd
                    ];

                base.TappedDatamanagement(listOpen, listSave);
            }
            catch (Exception ex) { INTError.ErrEintrag(DeviceMenuVM.TAG + ".TappedDatamanagement", ex); }
        }

        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }
    }
}
