/*
 * Builds the device information screen as a list of display blocks and handles the actions those
 * blocks offer. The constructor fetches the active device and wires one command for document and
 * link buttons. It then fills Blocks in a fixed order: documents, links, editable customer fields,
 * device values and data management. Device values come from the device's first page, split into
 * groups that each become a block whose kind and item types follow each value's display type.
 * Edits to the customer fields are kept in private strings and are only written back to the device
 * and its folder name when CheckChange is called.
 */
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.TemplateSelectors;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using XamarinDatalayerPCL.DAO;
using static XamarinDatalayerPCL.DAO.DAOPYF;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace INTspector5MAUI.ViewModels
{
    public class DeviceInformationVM : BaseVM, IAppThemeChanged
    {
        #region Constructor
        public DeviceInformationVM()
        {
            try
            {
                // Must be set before the Set* calls below, because SetCustomDevice and the
                // fallback in SetDeviceInformation read its dAODevice; if it is null, those
                // methods throw inside their own try and their block is left out.
                DAODeviceSimpleNewBinding= App.mDataCentral.GetActiveDAODeviceSimple();
                ExtendedDeviceBinding = App.mDataCentral.cC.GetExtendedDeviceBinding();

                // One command serves every button in the documentation and link blocks, and the
                // button's document kind decides whether a web link or a document file is opened.
                // A parameter that is not a SingleButtonItem is ignored.
                DocumentationTapped = new Command(async value =>
                {
                    try
                    {
                        if (value is not SingleButtonItem s)
                        {
                            return;
                        }
                        if (s.DeviceDocumentation == EnumDeviceDocumentation.Links)
                        {
                            OnLinkTapped(new Documentation { DisplayName = s.Value, FileName = s.FileName });
                        }
                        else
                        {
                            OnDocumentationTapped(new Documentation { DisplayName = s.Value, FileName = s.FileName });
                        }
                        await Task.CompletedTask; // Platzhalter
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                    }
                });

                 // The call order fixes the order of blocks on screen. SetDatamanagement adds its
                 // block only after an await, so that block can appear after the constructor has
                 // returned; it still comes after the others because it is started last. Each
                 // method catches its own exceptions, so one failing section does not stop the
                 // rest.
                 SetDocumentation();
                SetLinks();
                SetCustomDevice();
                SetDeviceInformation();
                SetDatamanagement();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
            }

        }
        /// <summary>
        /// Resolves a document file for the current device and opens it with the platform's default
        /// viewer. The kind is chosen by comparing the display name with the localized names of the
        /// known kinds, and any other name is requested as a manual. The localized FileName and the
        /// device family's article number are passed to DocumentationHelper, which returns a file
        /// path or null. This is async void, so callers cannot await it and every error is logged
        /// here.
        /// </summary>
        private async void OnDocumentationTapped(Documentation item)
        {
            if (item == null)
                return;

            try
            {
                // Looked up by the index of the actual device rather than through
                // DAODeviceSimpleNewBinding; dAODeviceFamily must be set, or the request below
                // throws and is only logged.
                DAODeviceSimpleNew dev = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(App.mDataCentral.GetActualDevice());
                DocumentationHelper helper = new DocumentationHelper();
                string file = null;
                string s = item.DisplayName;
                // "b_Modbus" maps to EthernetIP here, the same mapping SetDocumentation uses when
                // it builds the buttons.
                if (s == App.mDataCentral.GetLocalizedString("b_Datasheet"))
                {
                    file = await helper.GetDocumentation(EnumDeviceDocumentation.Datasheet, App.mDataCentral.GetLocalizedString(item.FileName), dev.dAODeviceFamily.Fam_Artikel);
                }
                else if (s == App.mDataCentral.GetLocalizedString("b_Modbus"))
                {
                    file = await helper.GetDocumentation(EnumDeviceDocumentation.EthernetIP, App.mDataCentral.GetLocalizedString(item.FileName), dev.dAODeviceFamily.Fam_Artikel);
                }
                else if (s == App.mDataCentral.GetLocalizedString("b_Errorlist"))
                {
                    file = await helper.GetDocumentation(EnumDeviceDocumentation.Errorlist, App.mDataCentral.GetLocalizedString(item.FileName), dev.dAODeviceFamily.Fam_Artikel);
                }
                else if (s == App.mDataCentral.GetLocalizedString("b_Parameterliste"))
                {
                    file = await helper.GetDocumentation(EnumDeviceDocumentation.Parameterlist, App.mDataCentral.GetLocalizedString(item.FileName), dev.dAODeviceFamily.Fam_Artikel);
                }
                else
                {
                    file = await helper.GetDocumentation(EnumDeviceDocumentation.Manual, App.mDataCentral.GetLocalizedString(item.FileName), dev.dAODeviceFamily.Fam_Artikel);
                }
                // A null path means no file was provided, so nothing is opened and no message is
                // shown.
                if (file != null)
                {
                    // The path is wrapped as a read-only file and handed to whatever app the
                    // platform picks for it.
                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(file)
                    });
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnDocumentationTapped", ex);
            }
        }
        /// <summary>
        /// Opens the localized FileName as a browser address, but only while the device reports
        /// internet access; otherwise it shows an info box asking the user to check the connection.
        /// Like the other handlers, it is async void and logs its own errors.
        /// </summary>
        private async void OnLinkTapped(Documentation item)
        {
            if (item == null)
                return;
            try
            {
                // Only NetworkAccess.Internet passes; constrained or local-only access is treated
                // as offline and shows the info box.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await Browser.OpenAsync(App.mDataCentral.GetLocalizedString(item.FileName));
                }
                else
                {
                    await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_OpenBrowser"), App.mDataCentral.GetLocalizedString("b_CheckInternetConnection"), App.mDataCentral.GetLocalizedString("b_OK"));
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnLinkTapped", ex);
            }
        }

        #endregion


        #region Properties

        private int _columns;
        /// <summary>
        /// Column count for the layout. Setting it also pushes the new value to each
        /// DiagnosticBlock already in Blocks. The documentation and link blocks copy Columns only
        /// when they are built, and during the constructor it is still the default 0.
        /// </summary>
        public int Columns
        {
            get => _columns;
            set
            {
                try
                {
                    SetProperty(ref _columns, value);
                    // OfType skips blocks of other types, so only DiagnosticBlock instances follow
                    // later column changes.
                    foreach (DiagnosticBlock block in Blocks.OfType<DiagnosticBlock>())
                    {
                        block.Columns = Columns;
                    }
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from the active device; SetCustomDevice and the PE file
        /// number row of the fallback device block read its dAODevice.
        /// </summary>
        public DAODeviceSimpleNew DAODeviceSimpleNewBinding { get; set; }
        public ExtendedDeviceBinding ExtendedDeviceBinding { get; set; }

        #region Commands

        /// <summary>
        /// Receives the tapped SingleButtonItem as its parameter; the constructor shows how it is
        /// dispatched.
        /// </summary>
        public ICommand DocumentationTapped { get; }

        #endregion
        /// <summary>
        /// Filled by the constructor's Set* methods. The Columns setter walks this collection, so a
        /// block must be in it to follow column changes.
        /// </summary>
        public ObservableCollection<IModuleBlock> Blocks { get; } = new ObservableCollection<IModuleBlock>();
        #endregion

        #region PrivateSets
        /// <summary>
        /// Working copies of the four customer fields. SetCustomDevice loads them from the device,
        /// and its entry handlers update them on each edit. CheckChange compares them with the
        /// stored device values and persists any differences.
        /// </summary>
        private string EntryTextCustomer = "";
        private string EntryTextLocation = "";
        private string EntryTextSystem = "";
        private string EntryTextDescription = "";
        #endregion

        #region PropertyStrings
        /// <summary>
        /// The Text* properties are set by SetDevInformation, and TextDP_ID also by the fallback in
        /// SetDeviceInformation; the blocks display their own item values, not these properties.
        /// </summary>
        private string _TextFirmwareVersion;
        public string TextFirmwareVersion
        {
            get => _TextFirmwareVersion;
            set
            {
                try
                {
                    SetProperty(ref _TextFirmwareVersion, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextFirmwareBuildNr;
        public string TextFirmwareBuildNr
        {
            get => _TextFirmwareBuildNr;
            set
            {
                try
                {
                    SetProperty(ref _TextFirmwareBuildNr, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextSensorEinheitFirmwareBuildNr;
        public string TextSensorEinheitFirmwareBuildNr
        {
            get => _TextSensorEinheitFirmwareBuildNr;
            set
            {
                try
                {
                    SetProperty(ref _TextSensorEinheitFirmwareBuildNr, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextDP_ID;
        public string TextDP_ID
        {
            get => _TextDP_ID;
            set
            {
                try
                {
                    SetProperty(ref _TextDP_ID, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextVisu_ID;
        public string TextVisu_ID
        {
            get => _TextVisu_ID;
            set
            {
                try
                {
                    SetProperty(ref _TextVisu_ID, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextSerialNumber;
        public string TextSerialNumber
        {
            get => _TextSerialNumber;
            set
            {
                try
                {
                    SetProperty(ref _TextSerialNumber, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextArticleNumber;
        public string TextArticleNumber
        {
            get => _TextArticleNumber;
            set
            {
                try
                {
                    SetProperty(ref _TextArticleNumber, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _TextPEFileNumber;

        public string TextPEFileNumber
        {
            get => _TextPEFileNumber;
            set
            {
                try
                {
                    SetProperty(ref _TextPEFileNumber, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _ToDo = "ToDo";
        public string ToDo
        {
            get => _ToDo;
            set
            {
                try
                {
                    SetProperty(ref _ToDo, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }

        /// <summary>
        /// Set by SetDatamanagement from the shared connection object; the received-telegram row
        /// reads its ReceivedData property.
        /// </summary>
        public WaitBinding WaitBinding { get; set; }

        private string _TextReceivedTelegramms = "Empfangene Telegramme";
        public string TextReceivedTelegramms
        {
            get => _TextReceivedTelegramms;
            set
            {
                try
                {
                    SetProperty(ref _TextReceivedTelegramms, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        private string _EntryTextDeviceLog = "";
        /// <summary>
        /// Holds the device data path shown in the data management block; it is filled only after
        /// GetDevicePath completes.
        /// </summary>
        public string EntryTextDeviceLog
        {
            get => _EntryTextDeviceLog;
            set
            {
                try
                {
                    SetProperty(ref _EntryTextDeviceLog, value);
                }
                catch (Exception ex)
                {
                    INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                }
            }
        }
        #endregion
        #region SetPages
        /// <summary>
        /// Adds a block with one button per document the helper returns; no block is added if the
        /// list is null or empty. Each button carries a document kind taken from the raw
        /// DisplayName key: for example, "b_Parameterliste" gives Parameterlist, and any name not
        /// listed falls back to Manual.
        /// </summary>
        private void SetDocumentation()
        {
            try
            {
                DocumentationHelper helper = new DocumentationHelper();
                List<Documentation> Documentation = helper.GetDocumentation();
                if (Documentation?.Count > 0)
                {
                    // Columns here is the value at construction time, which during the constructor
                    // is the default 0.
                    ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                    {
                        Title = App.mDataCentral.GetLocalizedString("b_DeviceDocuments"),
                        Columns = Columns
                    };

                    foreach (Documentation store in Documentation)
                    {
                        EnumDeviceDocumentation doku = EnumDeviceDocumentation.Manual;
                        switch (store.DisplayName)
                        {
                            case "b_Datasheet":
                                doku = EnumDeviceDocumentation.Datasheet;
                                break;
                            case "b_Modbus":
                                doku = EnumDeviceDocumentation.EthernetIP;
                                break;
                            case "b_Errorlist":
                                doku = EnumDeviceDocumentation.Errorlist;
                                break;
                            case "b_Parameterliste":
                                doku = EnumDeviceDocumentation.Parameterlist;
                                break;
                        }
                        block.Items.Add(new SingleButtonItem(store.DisplayName, store.FileName, doku));
                    }
                    Blocks.Add(block);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDocumentation", ex);
            }
        }
        /// <summary>
        /// Adds a block with one button per link, each tagged with the Links kind so the shared
        /// command sends it to OnLinkTapped. A null or empty list adds no block.
        /// </summary>
        private void SetLinks()
        {
            try
            {
                DocumentationHelper helper = new DocumentationHelper();
                List<Documentation> links = helper.GetLinks();
                if (links?.Count > 0)
                {
                    ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                    {
                        Title = App.mDataCentral.GetLocalizedString("b_AdditionalLinks"),
                        Columns = Columns
                    };

                    foreach (Documentation store in links)
                    {
                        block.Items.Add(new SingleButtonItem(store.DisplayName, store.FileName, EnumDeviceDocumentation.Links));
                    }
                    Blocks.Add(block);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetLinks", ex);
            }
        }

        /// <summary>
        /// Builds the editable customer block with four entry rows. Each row starts with the
        /// device's stored value and copies its EntryValue into the matching private field whenever
        /// it changes, so those fields hold the latest edits. Nothing is written back to the device
        /// here; CheckChange does that. Unlike the documentation blocks, this block is not given a
        /// Columns value.
        /// </summary>
        private void SetCustomDevice()
        {
            try
            {
                ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                {
                    Title = App.mDataCentral.GetLocalizedString("b_CustomerDevice")

                };
                // Copied before the entries are created so each entry starts with the stored
                // value.
                EntryTextCustomer = DAODeviceSimpleNewBinding.dAODevice.kunde;
                EntryTextLocation = DAODeviceSimpleNewBinding.dAODevice.standort;
                EntryTextSystem = DAODeviceSimpleNewBinding.dAODevice.anlage;
                EntryTextDescription = DAODeviceSimpleNewBinding.dAODevice.Bezeichnung;

                var textCustomer = new ValueEntryItem(App.mDataCentral.GetLocalizedString("b_Customer"), EntryTextCustomer);
                block.Items.Add(textCustomer);
                // Only EntryValue notifications are copied; other property changes of the item are
                // ignored.
                textCustomer.PropertyChanged += (_, e) =>
                {
                    try
                    {
                        if (e.PropertyName == "EntryValue")
                        {
                            EntryTextCustomer = textCustomer.EntryValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                    }

                };

                // Same pattern as the customer row, feeding EntryTextLocation; the two rows below
                // feed EntryTextSystem and EntryTextDescription.
                var textLocation = new ValueEntryItem(App.mDataCentral.GetLocalizedString("b_Location"), EntryTextLocation);
                block.Items.Add(textLocation);
                textLocation.PropertyChanged += (_, e) =>
                {
                    try
                    {
                        if (e.PropertyName == "EntryValue")
                        {
                            EntryTextLocation = textLocation.EntryValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                    }

                };

                var textSystem = new ValueEntryItem(App.mDataCentral.GetLocalizedString("b_System"), EntryTextSystem);
                block.Items.Add(textSystem);
                textSystem.PropertyChanged += (_, e) =>
                {
                    try
                    {
                        if (e.PropertyName == "EntryValue")
                        {
                            EntryTextSystem = textSystem.EntryValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                    }

                };

                var textDescription = new ValueEntryItem(App.mDataCentral.GetLocalizedString("b_Description"), EntryTextDescription);
                block.Items.Add(textDescription);
                textDescription.PropertyChanged += (_, e) =>
                {
                    try
                    {
                        if (e.PropertyName == "EntryValue")
                        {
                            EntryTextDescription = textDescription.EntryValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + ".DeviceInformationVM", ex);
                    }

                };

                Blocks.Add(block);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetCustomDevice", ex);
            }
        }

        /// <summary>
        /// Builds value blocks from the device's first page when that page carries the localized
        /// device information title; otherwise it builds one fixed block of identity values. Page
        /// values are split into groups at each value whose display type is in blockStarters, and
        /// each group becomes at most one block. An exception anywhere ends the whole method, so
        /// groups not yet processed get no block.
        /// </summary>
        private void SetDeviceInformation()
        {
            try
            {
                DAODeviceSimpleNew devSimple = App.mDataCentral.GetActiveDAODeviceSimple();
                // Display types that open a new group. For example, types 3, 10, 11, 68, 12 give
                // the groups [3, 10, 11] and [68, 12]. A starter at the very beginning creates no
                // empty group, because a group is only closed when it already holds values.
                HashSet<int> blockStarters = new HashSet<int> { 3, 68, 149, 154, 150 };
                List<List<DAODisplayValue>> valueGroups = new List<List<DAODisplayValue>>();
                List<DAODisplayValue> group = new List<DAODisplayValue>();
                // ?.Count > 0 is false for a null list, so a device without pages also takes the
                // fallback branch.
                if (devSimple.dAOPages?.Count > 0 && devSimple.dAOPages[0].seitenTitel == App.mDataCentral.GetLocalizedString("b_DeviceInformation"))
                {
                    DAOPage page = devSimple.dAOPages[0];
                    foreach (DAODisplayValue value in page.werte)
                    {
                        if (blockStarters.Contains(value.anzeigeTyp) && group.Count > 0)
                        {
                            valueGroups.Add(group);
                            group = new List<DAODisplayValue>();
                        }
                        group.Add(value);
                    }
                    // Closes the last group, which has no following starter to close it.
                    if (group.Count > 0)
                    {
                        valueGroups.Add(group);
                    }
                    foreach (List<DAODisplayValue> list in valueGroups)
                    {
                        // Block kind: a group containing a LiveData value becomes a live data
                        // block, even if it also has diagnostic values. Otherwise, any DIAGNOSTIC,
                        // continuous diagnostic or hysteresis value makes it an error log block,
                        // and all other groups stay double-row blocks.
                        IModuleBlock block = new ModuleDoubleRowBlock();
                        if (list.Exists(v => (EnumDisplayTyp)v.anzeigeTyp == EnumDisplayTyp.LiveData))
                        {
                            block = new DiagnosticModuleLiveDataBlock();
                        }
                        else if (list.Exists(v => (EnumDisplayTyp)v.anzeigeTyp == EnumDisplayTyp.DIAGNOSTIC || (EnumDisplayTyp)v.anzeigeTyp == EnumDisplayTyp.FIR_KONTINUIERLICHES_DIAGNOSTIC || (EnumDisplayTyp)v.anzeigeTyp == EnumDisplayTyp.FIL_KFHISTERESE))
                        {
                            block = new DiagnosticModuleErrorLogBlock();
                        }
                        foreach (DAODisplayValue daoDisplayValue in list)
                        {
                            switch ((EnumDisplayTyp)daoDisplayValue.anzeigeTyp)
                            {
                                // Title types give the block its title from the value's caption;
                                // if a group has several, the last one wins.
                                case EnumDisplayTyp.BLOCK_DIAG:
                                case EnumDisplayTyp.BLOCK_KUNDEN:
                                case EnumDisplayTyp.BLOCK_SERVICE_INF:
                                case (EnumDisplayTyp)150:
                                case EnumDisplayTyp.MODUL_DEFINITION:

                                    block.Title = daoDisplayValue.Beschriftung;
                                    break;
                                //IMAGE
                                case EnumDisplayTyp.IMG:
                                case EnumDisplayTyp.IMGREAD:
                                case EnumDisplayTyp.IMG_MITTEL:
                                case EnumDisplayTyp.IMG_USER:
                                case EnumDisplayTyp.IMG_USERD:
                                case EnumDisplayTyp.ENE_PRO_MES:
                                case EnumDisplayTyp.FIR_KFSPEICHERN:
                                case EnumDisplayTyp.FIR_KFAKTIVSPEICHERN:
                                case EnumDisplayTyp.IMG_SNSPEICHERN:
                                case EnumDisplayTyp.ENE_PRO_MES_STATUS:
                                    // All these image display types share one image item that
                                    // receives the whole display value.
                                    block.Items.Add(new DiagnosticValueImageItem(daoDisplayValue));
                                    break;
                                //TEXT
                                case EnumDisplayTyp.STR:
                                case EnumDisplayTyp.INT:
                                case EnumDisplayTyp.INT_USER:
                                case EnumDisplayTyp.INT_MULTIROW:
                                case EnumDisplayTyp.INT_MULTIROW_BLOCK:
                                case EnumDisplayTyp.INT_SECTION:
                                case EnumDisplayTyp.INT_SECTION2:
                                case EnumDisplayTyp.STR_EXPERT:
                                case EnumDisplayTyp.FLOAT:
                                case EnumDisplayTyp.FLOAT_USERD:
                                case EnumDisplayTyp.FLOAT_WITHOUTCONV:
                                case EnumDisplayTyp.FLOAT_EXPERT:
                                case EnumDisplayTyp.FLOAT_USER:
                                case EnumDisplayTyp.FLOAT_MULTIROW:
                                case EnumDisplayTyp.FLOAT_MULTIROW_USERD:
                                case EnumDisplayTyp.ENUM:
                                case EnumDisplayTyp.ENUM_USER:
                                case EnumDisplayTyp.SENSOR_TYPE:
                                case EnumDisplayTyp.FIR_SW_VERSION:
                                case EnumDisplayTyp.EXP:
                                case EnumDisplayTyp.EXP_USER:
                                case EnumDisplayTyp.EXP_USERD:
                                case EnumDisplayTyp.INT3:
                                case EnumDisplayTyp.INT3F:
                                case EnumDisplayTyp.INT3F2:
                                case EnumDisplayTyp.INT3F3:
                                case EnumDisplayTyp.ONOFF:
                                case EnumDisplayTyp.INT5:
                                case EnumDisplayTyp.INT5F:
                                case EnumDisplayTyp.INT5F2:
                                case EnumDisplayTyp.INT5F3:
                                case EnumDisplayTyp.INT52:
                                case EnumDisplayTyp.INT52F:
                                case EnumDisplayTyp.INT52F2:
                                case EnumDisplayTyp.INT52F3:
                                case EnumDisplayTyp.FLOAT2:
                                case EnumDisplayTyp.FLOAT2F:
                                case EnumDisplayTyp.FLOAT2F2:
                                case EnumDisplayTyp.FLOAT2F3:
                                case EnumDisplayTyp.FLOAT22:
                                case EnumDisplayTyp.FLOAT22F:
                                case EnumDisplayTyp.FLOAT22F2:
                                case EnumDisplayTyp.FLOAT22F3:
                                case EnumDisplayTyp.INT2:
                                case EnumDisplayTyp.INT2F:
                                case EnumDisplayTyp.INT2F2:
                                case EnumDisplayTyp.INT2F3:
                                case EnumDisplayTyp.INT22:
                                case EnumDisplayTyp.INT22F:
                                case EnumDisplayTyp.INT22F2:
                                case EnumDisplayTyp.INT22F3:
                                case EnumDisplayTyp.FLOAT4:
                                case EnumDisplayTyp.FLOAT4F:
                                case EnumDisplayTyp.FLOAT4F2:
                                case EnumDisplayTyp.FLOAT4F3:
                                case EnumDisplayTyp.FLOAT42:
                                case EnumDisplayTyp.FLOAT42F:
                                case EnumDisplayTyp.FLOAT42F2:
                                case EnumDisplayTyp.FLOAT42F3:
                                case EnumDisplayTyp.STR5F:
                                case EnumDisplayTyp.FIR_KFWERTE:
                                case EnumDisplayTyp.KURVEDATUM1F:
                                case EnumDisplayTyp.KURVEDATUM1FEDIT:
                                case EnumDisplayTyp.KURVEDATUM2F:
                                case EnumDisplayTyp.KURVEDATUM2F_MAX:
                                case EnumDisplayTyp.KURVEDATUM2F_MIN:
                                case EnumDisplayTyp.INT_MULTIROW_REPEATER:
                                case EnumDisplayTyp.DATE:
                                case EnumDisplayTyp.DATE2OUT:
                                case EnumDisplayTyp.STR_USER:
                                case EnumDisplayTyp.STR_USERD:
                                case EnumDisplayTyp.ZEIT:
                                case EnumDisplayTyp.ZEIT_HDMMSS:
                                case EnumDisplayTyp.ZEIT_MMSS:
                                case EnumDisplayTyp.ZEIT_SS:
                                case EnumDisplayTyp.ZEIT_HDM:
                                case EnumDisplayTyp.ZEIT_HMS:
                                case EnumDisplayTyp.ZEIT_MM:
                                case EnumDisplayTyp.ZEIT_MS:
                                case EnumDisplayTyp.TIMESPAN:
                                case EnumDisplayTyp.ZEIT2OUT:
                                case EnumDisplayTyp.TIMESPAN_DD_D_HH_MM_SS_FFF:
                                case EnumDisplayTyp.TIMESPAN_D_D_M__H_H_M_M:
                                case EnumDisplayTyp.TIMESPAN_H__HH_M__MM_S__SS_D__D:
                                case EnumDisplayTyp.TIMESPAN_HH_MM_SS_F: 
                                case EnumDisplayTyp.PROZENT2F:
                                    // These text, number, date and time formats all go through the
                                    // same value item, which receives the whole display value and
                                    // handles the format.
                                    block.Items.Add(new DiagnosticValueItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.STR_CALENDAR_WEEK:
                                    // Shows the value's caption with the article number fetched
                                    // for the actual device.
                                    block.Items.Add(new ValueItem(daoDisplayValue.Beschriftung, App.mDataCentral.GetArticelNr(App.mDataCentral.GetActualDevice())));
                                    break;
                                case EnumDisplayTyp.ENUM_DROPDOWN:
                                    block.Items.Add(new DiagnosticDropDownItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.IMGBUTTON:
                                case EnumDisplayTyp.IMGPASSWORD:
                                case EnumDisplayTyp.BIJECT:
                                case EnumDisplayTyp.INJECT:
                                case EnumDisplayTyp.BIJECT_MAX:
                                case EnumDisplayTyp.IMGUT:
                                case EnumDisplayTyp.FIR_KFKENNFELD:
                                case EnumDisplayTyp.FIR_KFAKTIV:
                                case EnumDisplayTyp.FIR_POLAR_DIAGR:
                                case EnumDisplayTyp.POP_UP_WINDOW:
                                    block.Items.Add(new DiagnosticImageItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.TEXT:
                                    block.Items.Add(new DiagnosticTextItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.STATUSBAR:
                                case EnumDisplayTyp.STATUSBAR2:
                                    block.Items.Add(new DiagnosticStatusItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.GENERIC_BUTTON:
                                    block.Items.Add(new DiagnosticCommandButtonItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.FIL_MOES_DIAGRAMM_TEMP:
                                    block.Items.Add(new DiagnosticRelativeFillingHeightItem(daoDisplayValue));
                                    break;
                                case EnumDisplayTyp.CurrentValueREADDIAGR:
                                case EnumDisplayTyp.CircleSegs:
                                case EnumDisplayTyp.CirclePos:
                                case EnumDisplayTyp.DIAGR:
                                case EnumDisplayTyp.CIRCLE_PERCENT:
                                    // A chart item is only created when chart data is present; a
                                    // chart value without data adds nothing to the block.
                                    if (daoDisplayValue.DiagrammData != null)
                                    {
                                        block.Items.Add(new DiagnosticCircularChartItem(daoDisplayValue));
                                    }
                                    break;
                                case EnumDisplayTyp.COLUMNS:
                                case EnumDisplayTyp.COLUMNSWRITE:
                                case EnumDisplayTyp.INT_COLUMNS:
                                case EnumDisplayTyp.COLUMNS2:
                                case EnumDisplayTyp.KURVEDATUM2FEDIT:
                                case EnumDisplayTyp.SPEICHERBELEGUNG:
                                    // Same rule for the column charts: no DiagrammData, no item.
                                    if (daoDisplayValue.DiagrammData != null)
                                    {
                                        block.Items.Add(new DiagnosticColumnChartItem(daoDisplayValue));
                                    }
                                    break;
                                case EnumDisplayTyp.DIAGNOSTIC:
                                    // The cast succeeds because a DIAGNOSTIC value makes the group
                                    // an error log block. If the group also holds LiveData, it is
                                    // a live data block instead, the cast yields null and these
                                    // entries are not shown.
                                    DiagnosticModuleErrorLogBlock blockErrorLog = block as DiagnosticModuleErrorLogBlock;
                                    if (blockErrorLog != null)
                                    {
                                        foreach (DAOError error in daoDisplayValue.ErrorData)
                                        {
                                            blockErrorLog.Items.Add(new DiagnosticErrorLogItem(error));
                                        }

                                        blockErrorLog.Header = App.mDataCentral.GetLocalizedString("b_AktuellesEreignis");
                                    }
                                    break;
                                case EnumDisplayTyp.FIR_KONTINUIERLICHES_DIAGNOSTIC:
                                    DiagnosticModuleErrorLogBlock blockErrorLog2 = block as DiagnosticModuleErrorLogBlock;
                                    if (blockErrorLog2 != null)
                                    {
                                        // Walks registers 80 to 119 and uses only the even ones,
                                        // 20 in all, mapping register i to event y = (i - 80) / 2.
                                        // For example, register 84 updates event 2 and register
                                        // 118 updates event 19. Each event gets its time
                                        // difference and absolute time from that register's second
                                        // value. ErrorData needs at least 20 entries, or ElementAt
                                        // throws and the outer catch ends the method.
                                        for (int i = 80; i <= 119; i++)
                                        {
                                            if (i % 2 == 0)
                                            {
                                                int y = (i - 80) / 2;
                                                int edTime = App.mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(i).GetValue2();
                                                App.mDataCentral.SetTimeDiff_future(daoDisplayValue.ErrorData.ElementAt(y), edTime);
                                                App.mDataCentral.SetTimeAbsolut_future(y, edTime, daoDisplayValue.ErrorData, App.mDataCentral.GetActualDevice());
                                            }
                                        }
                                        // The items are created after the times are set, from the
                                        // same ErrorData entries.
                                        foreach (DAOError error in daoDisplayValue.ErrorData)
                                        {
                                            blockErrorLog2.Items.Add(new DiagnosticErrorLogKontItem(error));
                                        }
                                    }
                                    break;
                                case EnumDisplayTyp.FIL_KFHISTERESE:
                                    DiagnosticModuleErrorLogBlock blockErrorLog3 = block as DiagnosticModuleErrorLogBlock;
                                    if (blockErrorLog3 != null)
                                    {
                                        // Prepares DisplayEreignisspeicher from this value before
                                        // it is read below.
                                        daoDisplayValue.InitializeEreignisspeicher();
                                        List<ModuleItem> diag_list = new List<ModuleItem>(daoDisplayValue.DisplayEreignisspeicher.Count);
                                        foreach (PYFFehlerSpeicher calculation in daoDisplayValue.DisplayEreignisspeicher)
                                        {
                                            // Only entries marked as written are listed, and each
                                            // is reset to not clicked before its item is created.
                                            if (calculation.Beschrieben)
                                            {
                                                calculation.Clicked = false;
                                                diag_list.Add(new DiagnosticEventLogItem(calculation));
                                            }
                                        }
                                        // Replaces the block's item collection, so items added to
                                        // this block from earlier values in the same group are
                                        // dropped.
                                        blockErrorLog3.Items.Clear();
                                        blockErrorLog3.Items = new ObservableCollection<ModuleItem>(diag_list);
                                    }
                                    break;
                                case EnumDisplayTyp.LiveData:
                                    DiagnosticModuleLiveDataBlock blockLiveData = block as DiagnosticModuleLiveDataBlock;
                                    if (blockLiveData != null)
                                    {
                                        // Live data is taken from the active device at this point,
                                        // not from the display value.
                                        blockLiveData.Items.Add(new DiagnosticLiveDataItem(App.mDataCentral.GetActiveDAODeviceSimple().liveData));
                                    }
                                    break;

                            }
                        }
                        // A group that yields no items, such as one holding only a title value or
                        // a chart without data, produces no block.
                        if (block.Items.Count > 0)
                        {
                            Blocks.Add(block);
                        }
                    }
                }
                else
                {
                    // Fallback block of fixed identity values read from the active device.
                    ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                    {
                        Title = App.mDataCentral.GetLocalizedString("b_DevInformation")
                    };
                    block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_FirmwareVersion"), devSimple.DeviceVersion.ToString()));
                    // Also sets the TextDP_ID property as a side effect; the comparison below uses
                    // its string form.
                    TextDP_ID = devSimple.dAODevice.DP_ID.ToString();
                    // Only these DP_ID values read a build number from diagnostic register 254.
                    // For example, DP_ID 3 with a valid register shows the register's value, while
                    // DP_ID 2, or an invalid register, shows the localized not-available text.
                    if (TextDP_ID == "1" || TextDP_ID == "3" || TextDP_ID == "5" || TextDP_ID == "6")
                    {
                        if (devSimple.dAODeviceRawData.GetDiagnoseRegisterAtIndex(254).GetIsValue())
                        {
                            block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_FirmwareBuildNr"), devSimple.dAODeviceRawData.GetDiagnoseRegisterAtIndex(254).GetValue().ToString()));
                        }
                        else
                        {
                            block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_FirmwareBuildNr"), App.mDataCentral.GetLocalizedString("b_NotAvailable")));
                        }
                    }
                    else
                    {
                        block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_FirmwareBuildNr"), App.mDataCentral.GetLocalizedString("b_NotAvailable")));
                    }
                    block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_DP_ID"), TextDP_ID));
                    block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_Visu_ID"), devSimple.Visu_ID.ToString()));
                    block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_SerialNumber"), devSimple.dAODevice.Seriennr.ToString()));
                    block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_ArticleNumber"), devSimple.ArticleNr.ToString()));
                    // The PE file number comes from DAODeviceSimpleNewBinding, while the other
                    // rows read devSimple.
                    block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_PEFileNumber"), DAODeviceSimpleNewBinding.dAODevice.PE_Filenummer));
                    Blocks.Add(block);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDeviceInformation", ex);
            }
        }

        /// <summary>
        /// Adds the data management block with the device data path and a received-telegram row.
        /// Because it is async void, the block is added only after GetDevicePath completes, and
        /// errors before or after the await are logged here.
        /// </summary>
        private async void SetDatamanagement()
        {
            try
            {
                ModuleDoubleRowBlock block = new ModuleDoubleRowBlock
                {
                    Title = App.mDataCentral.GetLocalizedString("b_DataManagement")
                };
                FileExternalHelper store = new FileExternalHelper();
                EntryTextDeviceLog = await store.GetDevicePath();
                // The path row has no change handler, so edits to it are not copied back into
                // EntryTextDeviceLog.
                block.Items.Add(new ValueEntryItem(App.mDataCentral.GetLocalizedString("b_DatpathDevice"), EntryTextDeviceLog));
                WaitBinding = App.mDataCentral.cC.GetWaitBinding();

                // Gets the shared WaitBinding object and the name of its ReceivedData property
                // instead of a text value.
                block.Items.Add(new ValueItem(App.mDataCentral.GetLocalizedString("b_ReceivedTelegramms"), WaitBinding, nameof(WaitBinding.ReceivedData)));
                Blocks.Add(block);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDatamanagement", ex);
            }
        }

        /// <summary>
        /// Fills the Text* properties and the customer working fields from the device at the
        /// current index. Visu_ID and the serial number are only set when not -1, and DeviceVersion
        /// only when not null; otherwise those properties keep their earlier values. The build
        /// number follows the same DP_ID and register 254 rule as SetDeviceInformation.
        /// </summary>
        private async void SetDevInformation()
        {
            try
            {
                DAODeviceSimpleNew dev = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(App.mDataCentral.GetActualDevice());
                TextDP_ID = dev.dAODevice.DP_ID.ToString();
                if (TextDP_ID == "1" || TextDP_ID == "3" || TextDP_ID == "5" || TextDP_ID == "6")
                {
                    if (dev.dAODeviceRawData.GetDiagnoseRegisterAtIndex(254).GetIsValue())
                    {
                        TextFirmwareBuildNr = dev.dAODeviceRawData.GetDiagnoseRegisterAtIndex(254).GetValue().ToString();
                    }
                    else
                    {
                        TextFirmwareBuildNr = App.mDataCentral.GetLocalizedString("b_NotAvailable");
                    }
                }
                else
                {
                    TextFirmwareBuildNr = App.mDataCentral.GetLocalizedString("b_NotAvailable");
                }
                if (dev.Visu_ID != -1)
                {
                    TextVisu_ID = dev.Visu_ID.ToString();
                }
                if (dev.dAODevice.Seriennr != -1)
                {
                    TextSerialNumber = dev.dAODevice.Seriennr.ToString();
                }
                if (dev.DeviceVersion != null)
                {
                    TextFirmwareVersion = dev.DeviceVersion.ToString();
                }
                if (dev.ArticleNr.ToString() != null)
                {
                    TextArticleNumber = dev.ArticleNr.ToString();
                }
                // Overwrites the working fields with the stored device values, so edits not yet
                // saved by CheckChange are replaced.
                if (dev.dAODevice.kunde != EntryTextCustomer)
                {
                    EntryTextCustomer = dev.dAODevice.kunde;
                }
                if (dev.dAODevice.standort != EntryTextLocation)
                {
                    EntryTextLocation = dev.dAODevice.standort;
                }
                if (dev.dAODevice.anlage != EntryTextSystem)
                {
                    EntryTextSystem = dev.dAODevice.anlage;
                }
                if (dev.dAODevice.Bezeichnung != EntryTextDescription)
                {
                    EntryTextDescription = dev.dAODevice.Bezeichnung;
                }
                FileExternalHelper store = new FileExternalHelper();
                EntryTextDeviceLog = await store.GetDevicePath();

            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDevInformation", ex);
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Persists edited customer fields and renames the device folder. The old folder name is
        /// built from the stored values before any change. Then each field that differs from its
        /// working copy is written both to the device object and through the data central setter
        /// for the actual device. Because it is async void, callers cannot wait for it to finish.
        /// </summary>
        public async void CheckChange()
        {
            try
            {
                DAODeviceSimpleNew dev = App.mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(App.mDataCentral.GetActualDevice());
                // Must be built before the updates below, because it names the folder as it exists
                // now. For example, family article "F1", serial 42 and fields "a", "b", "c", "d"
                // give "F1_42_a_b_c_d".
                var olddir = dev.FamArtikel + "_" + dev.dAODevice.Seriennr.ToString() + "_" + dev.dAODevice.kunde + "_" + dev.dAODevice.standort + "_" + dev.dAODevice.anlage + "_" + dev.dAODevice.Bezeichnung;
                if (dev.dAODevice.kunde != EntryTextCustomer)
                {
                    dev.dAODevice.kunde = EntryTextCustomer;
                    App.mDataCentral.SetCustomer(EntryTextCustomer, App.mDataCentral.GetActualDevice());
                }
                if (dev.dAODevice.standort != EntryTextLocation)
                {
                    dev.dAODevice.standort = EntryTextLocation;
                    App.mDataCentral.SetLocation(EntryTextLocation, App.mDataCentral.GetActualDevice());
                }
                if (dev.dAODevice.anlage != EntryTextSystem)
                {
                    dev.dAODevice.anlage = EntryTextSystem;
                    App.mDataCentral.SetSystem(EntryTextSystem, App.mDataCentral.GetActualDevice());
                }
                if (dev.dAODevice.Bezeichnung != EntryTextDescription)
                {
                    dev.dAODevice.Bezeichnung = EntryTextDescription;
                    App.mDataCentral.SetDescription(EntryTextDescription, App.mDataCentral.GetActualDevice());
                }

                FileExternalHelper store = new FileExternalHelper();
                // On Android, the rename only runs when a write path is available. If none is, the
                // field changes above are already stored but the folder keeps its old name.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    if (string.IsNullOrEmpty(await store.GetWritePermission_Android()))
                    {
                        return; // Kein gültiger Pfad → nichts tun
                    }
                }
                // Only the old name is passed; the helper is not given the new values directly.
                store.ChangeFolderName(olddir);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CheckChange", ex);
            }
        }

        /// <summary>
        /// Prefix for every error log source in this class. As a static initializer, it is ready
        /// before any constructor catch block uses it.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.ViewModels.DeviceInformationVM";
        #endregion
        #region Interface
        /// <summary>
        /// Satisfies IAppThemeChanged; a theme change causes no action in this view model.
        /// </summary>
        public void OnAppThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
        }
        /// <summary>
        /// Ignores the incoming text and always passes the device information help key to the base
        /// handler.
        /// </summary>
        protected override void TappedHelp(string hText)
        {
            try
            {
                hText = "b_HelpTextDeviceInformation";
                base.TappedHelp(hText);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".TappedHelp", ex);
            }
        }

        /// <summary>
        /// Opens data management with no open options and the device as the only save option.
        /// </summary>
        protected override void TappedDatamanagement()
        {
            try
            {
                List<EnumDatamanagementOpenShow> open = new List<EnumDatamanagementOpenShow>();
                List<EnumDatamanagementSaveShow> save = new List<EnumDatamanagementSaveShow> { EnumDatamanagementSaveShow.Device };
                base.TappedDatamanagement(open, save);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".TappedDatamanagement", ex);
            }
        }
        #endregion
    }
}
