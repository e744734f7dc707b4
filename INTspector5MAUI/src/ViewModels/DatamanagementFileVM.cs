/*
 * Builds the view model for a page of file open or save buttons, grouped into titled blocks. One
 * constructor takes the open choices and a picked-file callback. The other takes the save choices.
 * Each constructor fills Blocks with ModuleDoubleRowBlock groups of ButtomImageItem buttons and
 * adds an extended group when the matching preference is on. It also wires ButtonTappedCommand to
 * send the tapped EnumButtonList value to a private handler. Each handler creates a
 * FileExternalHelper and awaits the matching helper call; most then pop pages from App.Navigation
 * on the main thread, and save handlers first show the returned path in a popup that can copy it.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Interfaces;
using INTspector5MAUI.Pages;
using INTspector5MAUI.TemplateSelectors;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using XamarinDatalayerPCL.Enums;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Which constructor runs decides the whole button set and the command mapping; one instance
    /// never carries both open and save buttons.
    /// </summary>
    public class DatamanagementFileVM : BaseVM
    {
        public string PageTitle { get; set; } = "";

        /// <summary>
        /// Starts at 2; through the setter, every DiagnosticBlock in Blocks receives the same
        /// value.
        /// </summary>
        private int _columns = 2;
        public int Columns
        {
            get => _columns;
            set
            {
                // SetProperty stores the value before the loop, so the loop hands out the new
                // value; setting 3 gives every DiagnosticBlock Columns 3.
                SetProperty(ref _columns, value);
                if (Blocks is not null)
                {
                    // OfType skips every other block type, so the ModuleDoubleRowBlock groups
                    // added by the constructors are not touched.
                    foreach (var b in Blocks.OfType<DiagnosticBlock>())
                    {
                        b.Columns = Columns;
                    }
                }
            }
        }

        public ICommand ButtonTappedCommand { get; }
        /// <summary>
        /// Filled once by whichever constructor ran; the order of adds here is the order of the
        /// groups.
        /// </summary>
        public ObservableCollection<IModuleBlock> Blocks { get; } = new();

        /// <summary>
        /// Set only by the open constructor and passed on to the live-data open; the save
        /// constructor never assigns it, so it stays null there.
        /// </summary>
        readonly PickedFileHandler _onPicked;

        /// <summary>
        /// toShow decides which open buttons appear and in what order; onPicked is kept for the
        /// live-data button only.
        /// </summary>
        public DatamanagementFileVM(List<EnumDatamanagementOpenShow> toShow, PickedFileHandler onPicked)
        {
            // The title is looked up in the localized string table; the save constructor uses a
            // different key.
            Title = App.mDataCentral.GetLocalizedString("b_Open");
            _onPicked = onPicked;
            string icon = null!;
            string iconDB = null!;
            // The stored variant picks the icon pair; any value not matched, Standard included,
            // falls to the grey icons.
            int _Variante = Preferences.Get(App.keyVariante, App.VarianteDefault);
            switch (_Variante)
            {
                case Variante.JALLANIA:
                    icon = "file_icon_valrerix.png";
                    iconDB = "database_valrerix.png";
                    break;
                case Variante.DRASATOR:
                    icon = "file_icon_drasator.png";
                    iconDB = "database_drasator.png";
                    break;
                case Variante.HDPure:
                    icon = "file_icon_wellanor.png";
                    iconDB = "database_wellanor.png";
                    break;
                case Variante.Standard:
                default:
                    icon = "file_icon_grey.png";
                    iconDB = "database_grey.png";
                    break;
            }

            #region blockFile

            // One group collects every file-open button requested through toShow.
            ModuleDoubleRowBlock blockFile = new()
            {
                Title = App.mDataCentral.GetLocalizedString("b_OpenFile"),
            };

            // Buttons are added in toShow order; a repeated entry adds a repeated button, and a
            // value with no case adds nothing.
            foreach (var item in toShow)
            {
                switch (item)
                {
                    case (EnumDatamanagementOpenShow.kpd):
                        ButtomImageItem buttoniKpd = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_Openkpd"),
                            App.mDataCentral.GetLocalizedString("b_OpenkpdHint"),
                            icon,
                            EnumButtonList.OpenKpd);
                        blockFile.Items.Add(buttoniKpd);
                        break;
                    case (EnumDatamanagementOpenShow.kdd):
                        ButtomImageItem buttonkdd = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_Openkdd"),
                            App.mDataCentral.GetLocalizedString("b_OpenkddHint"),
                            icon,
                            EnumButtonList.OpenKdd);
                        blockFile.Items.Add(buttonkdd);
                        break;
                    case (EnumDatamanagementOpenShow.LiveData):
                        ButtomImageItem buttonLive = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_OpenLiveData"),
                            App.mDataCentral.GetLocalizedString("b_OpenLiveDataHint"),
                            icon,
                            EnumButtonList.OpenLiveData);
                        blockFile.Items.Add(buttonLive);
                        break;
                    case (EnumDatamanagementOpenShow.INTspection):
                        ButtomImageItem buttonintspection = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_OpenINTspectionMemory"),
                            App.mDataCentral.GetLocalizedString("b_OpenINTspectionMemoryHint"),
                            icon,
                            EnumButtonList.OpenINTspection);
                        blockFile.Items.Add(buttonintspection);
                        break;
                    case (EnumDatamanagementOpenShow.kpf):
                        ButtomImageItem buttonkpf = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_Openkpf"),
                            App.mDataCentral.GetLocalizedString("b_OpenkpfHint"),
                            icon,
                            EnumButtonList.OpenKpf);
                        blockFile.Items.Add(buttonkpf);
                        break;
                    default:
                        break;
                }

            }
            // blockFile is added even when no entry of toShow matched, so the page then shows an
            // empty titled group.
            Blocks.Add(blockFile);
            #endregion

            #region blockExtendedDatamanagement
            // The extended group with the database button appears only when this preference is
            // true; its default comes from App.
            if (Preferences.Get(App.keyIsExtendedDatamanagement, App.IsExtendedDatamanagementActiveDefault))
            {
                ModuleDoubleRowBlock blockExtendedDatamanagement = new()
                {
                    Title = App.mDataCentral.GetLocalizedString("b_ExtendedDatamanagement"),
                };

                // Only this button uses iconDB, chosen together with the file icon above.
                ButtomImageItem buttonDatabase = new ButtomImageItem(
                    App.mDataCentral.GetLocalizedString("b_OpenDatabase"),
                    App.mDataCentral.GetLocalizedString("b_OpenDatabaseHint"),
                    iconDB,
                    EnumButtonList.OpenDatabase);
                blockExtendedDatamanagement.Items.Add(buttonDatabase);

                Blocks.Add(blockExtendedDatamanagement);
            }
            #endregion

            // The parameter is the EnumButtonList value carried by the tapped button; values with
            // no case, such as the save values, do nothing.
            ButtonTappedCommand = new Command<EnumButtonList>(async (item) =>
            {
                switch (item)
                {
                    case EnumButtonList.OpenKpd:
                        // With a ParameterData page anywhere on the stack, OpenKpd runs and then
                        // closes this page; otherwise OpenKpdRoot runs, which pops nothing here.
                        if (App.Navigation.NavigationStack.Any(page => page is ParameterData))
                            await OpenKpd();
                        else
                            await OpenKpdRoot();
                        break;
                    case (EnumButtonList.OpenKdd):
                        await OpenKdd();
                        break;
                    case EnumButtonList.OpenLiveData:
                        await OpenLive();
                        break;
                    case EnumButtonList.OpenINTspection:
                        await OpenINTspection();
                        break;
                    case EnumButtonList.OpenKpf:
                        await OpenKpf();
                        break;
                    case EnumButtonList.OpenDatabase:
                        await OpenDatabase();
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// No picked-file callback is taken, and only the file icon is chosen because no database
        /// button is built.
        /// </summary>
        public DatamanagementFileVM(List<EnumDatamanagementSaveShow> toSave)
        {
            Title = App.mDataCentral.GetLocalizedString("b_Save");
            string icon;
            // Same variant lookup as the open constructor; unmatched values and Standard get the
            // grey icon.
            int _Variante = Preferences.Get(App.keyVariante, App.VarianteDefault);
            switch (_Variante)
            {
                case Variante.JALLANIA:
                    icon = "file_icon_valrerix.png";
                    break;
                case Variante.DRASATOR:
                    icon = "file_icon_drasator.png";
                    break;
                case Variante.HDPure:
                    icon = "file_icon_wellanor.png";
                    break;
                case Variante.Standard:
                default:
                    icon = "file_icon_grey.png";
                    break;
            }

            #region block

            ModuleDoubleRowBlock block = new()
            {
                Title = App.mDataCentral.GetLocalizedString("b_SaveFile"),
            };
            // Only kdd and kpd produce buttons; any other value matches no case and adds nothing.
            foreach (EnumDatamanagementSaveShow item in toSave)
            {
                switch (item)
                {
                    case (EnumDatamanagementSaveShow.kdd):
                        ButtomImageItem buttonkdd = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_Savekdd"),
                            App.mDataCentral.GetLocalizedString("b_SavekddHint"),
                            icon,
                            EnumButtonList.Savekdd);
                        block.Items.Add(buttonkdd);
                        break;
                    case (EnumDatamanagementSaveShow.kpd):
                        ButtomImageItem buttoniKpd = new ButtomImageItem(
                            App.mDataCentral.GetLocalizedString("b_Savekpd"),
                            App.mDataCentral.GetLocalizedString("b_SavekpdHint"),
                            icon,
                            EnumButtonList.Savekpd);
                        block.Items.Add(buttoniKpd);
                        break;
                }
            }
            // Unlike the open group, this one is skipped when empty; an empty toSave with the
            // extended preference off leaves Blocks empty.
            if (block.Items.Count > 0)
                Blocks.Add(block);

            #endregion

            #region blockExtendedDatamanagement
            // When the preference is on, adds a group with the diagnose-log and data-log buttons,
            // both using the file icon.
            if (Preferences.Get(App.keyIsExtendedDatamanagement, App.IsExtendedDatamanagementActiveDefault))
            {
                ModuleDoubleRowBlock blockExtendedDatamanagement = new()
                {
                    Title = App.mDataCentral.GetLocalizedString("b_ExtendedDatamanagement"),
                };
                ButtomImageItem buttonDiagnoseLog = new ButtomImageItem(
                    App.mDataCentral.GetLocalizedString("b_SaveDiagnoseLog"),
                    App.mDataCentral.GetLocalizedString("b_SaveDiagnoseLogHint"),
                    icon,
                    EnumButtonList.SaveDiagnoseLog);
                blockExtendedDatamanagement.Items.Add(buttonDiagnoseLog);
                ButtomImageItem buttonDataLog = new ButtomImageItem(
                    App.mDataCentral.GetLocalizedString("b_SaveDataLog"),
                    App.mDataCentral.GetLocalizedString("b_SaveDataLogHint"),
                    icon,
                    EnumButtonList.SaveDataLog);
                blockExtendedDatamanagement.Items.Add(buttonDataLog);

                Blocks.Add(blockExtendedDatamanagement);
            }
            #endregion

            // Save values go to their handlers; open values fall to default and do nothing.
            ButtonTappedCommand = new Command<EnumButtonList>(async (item) =>
            {
                switch (item)
                {
                    case EnumButtonList.Savekpd:
                        await Savekpd();
                        break;
                    case EnumButtonList.Savekdd:
                        await Savekdd();
                        break;
                    case EnumButtonList.SaveDiagnoseLog:
                        await SaveDiagnoseLog();
                        break;
                    case EnumButtonList.SaveDataLog:
                        await SaveDataLog();
                        break;
                    default:
                        break;
                }
            });

        }


        /// <summary>
        /// Leaves all navigation to the helper; any exception is caught and dropped.
        /// </summary>
        private async Task OpenKpdRoot()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                await helper.OpenKpdRoot();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Chosen only when a ParameterData page is already on the stack.
        /// </summary>
        private async Task OpenKpd()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                await helper.OpenKpd();
                // PopAsync is marshalled to the main thread because it changes the UI; the Count
                // check skips the pop on a missing or empty stack.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only awaits the helper; no page is popped afterwards.
        /// </summary>
        private async Task OpenKdd()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                await helper.OpenKdd();
            }
            catch (Exception)
            {

            }
        }
        private async Task OpenLive()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                // _onPicked from the open constructor is handed to the helper; the pop below runs
                // only after this call completes.
                await helper.OpenLive(_onPicked);
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
        private async Task OpenINTspection()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                await helper.OpenINTspection();
                // Two pops: the first removes the top page and the second this page, as the
                // existing comment says. Each has its own Count check, so a stack that empties
                // after the first pop skips the second.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync();
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
        private async Task OpenDatabase()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                // After the database open completes, this page is closed like the other open
                // handlers.
                await helper.OpenDatabase();
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// A null or empty result from the helper means nothing was read, and navigation stays as
        /// it is.
        /// </summary>
        private async Task OpenKpf()
        {
            FileExternalHelper helper = new FileExternalHelper();
            if (!string.IsNullOrEmpty(await helper.OpenKpf()))
            {
                // die gelesenen Parameter zeigt die Parameterseite an Stelle der Datenverwaltung
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await App.Navigation.PushAsync(new ParameterData());
                    // After the push, index Count - 2 is the page that was on top before, normally
                    // this page; removing it puts ParameterData in its place. For example, a stack
                    // of 3 grows to 4 on the push, and index 2 is removed.
                    App.Navigation.RemovePage(App.Navigation.NavigationStack[App.Navigation.NavigationStack.Count - 2]);
                });
            }
        }
        /// <summary>
        /// An empty path from the helper shows the no-file notice instead of the saved-at popup;
        /// either way the page then closes.
        /// </summary>
        private async Task Savekpd()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                string savePath = await helper.Savekpd();
                if (!string.IsNullOrEmpty(savePath))
                {
                    bool _selection = await PopupHelper.PopUpInfobox(
                        "",
                        App.mDataCentral.GetLocalizedString("b_SavedAt") + Environment.NewLine + savePath,
                        App.mDataCentral.GetLocalizedString("b_Copy"),
                        App.mDataCentral.GetLocalizedString("b_OK")
                    );
                    // A false result from the popup is taken as the copy choice and puts the path
                    // on the clipboard; true copies nothing.
                    if (!_selection)
                        helper.AddToClipboard(savePath);

                }
                else
                    await PopupHelper.PopUpInfobox(
                           "",
                           App.mDataCentral.GetLocalizedString("b_NoSelectedFileAvailable"),
                           App.mDataCentral.GetLocalizedString("b_OK")
                       );
                // The pop follows the awaited popup, so the page closes only after the user
                // dismisses the box.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Passes true to the helper; with an empty path no notice is shown and the page simply
        /// closes.
        /// </summary>
        private async Task Savekdd()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                string savePath = await helper.Savekdd(true);
                if (!string.IsNullOrEmpty(savePath))
                {
                    bool _selection = await PopupHelper.PopUpInfobox(
                        "",
                        App.mDataCentral.GetLocalizedString("b_SavedAt") + Environment.NewLine + savePath,
                        App.mDataCentral.GetLocalizedString("b_Copy"),
                        App.mDataCentral.GetLocalizedString("b_OK")
                    );
                    if (!_selection)
                        helper.AddToClipboard(savePath);

                }
                // Runs even when savePath is empty, closing the page with no message.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same flow as Savekpd, using the diagnose log path returned by the helper.
        /// </summary>
        private async Task SaveDiagnoseLog()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                string savePath = await helper.SaveDiagnoseLog();
                if (!string.IsNullOrEmpty(savePath))
                {
                    bool _selection = await PopupHelper.PopUpInfobox(
                        "",
                        App.mDataCentral.GetLocalizedString("b_SavedAt") + Environment.NewLine + savePath,
                        App.mDataCentral.GetLocalizedString("b_Copy"),
                        App.mDataCentral.GetLocalizedString("b_OK")
                    );
                    if (!_selection)
                        helper.AddToClipboard(savePath);

                }
                else
                    await PopupHelper.PopUpInfobox(
                           "",
                           App.mDataCentral.GetLocalizedString("b_NoSelectedFileAvailable"),
                           App.mDataCentral.GetLocalizedString("b_OK")
                       );

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same flow as Savekpd, using the data log path returned by the helper.
        /// </summary>
        private async Task SaveDataLog()
        {
            try
            {
                FileExternalHelper helper = new FileExternalHelper();
                string savePath = await helper.SaveDataLog();
                if (!string.IsNullOrEmpty(savePath))
                {
                    bool _selection = await PopupHelper.PopUpInfobox(
                        "",
                        App.mDataCentral.GetLocalizedString("b_SavedAt") + Environment.NewLine + savePath,
                        App.mDataCentral.GetLocalizedString("b_Copy"),
                        App.mDataCentral.GetLocalizedString("b_OK")
                    );
                    if (!_selection)
                        helper.AddToClipboard(savePath);

                }
                else
                    await PopupHelper.PopUpInfobox(
                           "",
                           App.mDataCentral.GetLocalizedString("b_NoSelectedFileAvailable"),
                           App.mDataCentral.GetLocalizedString("b_OK")
                       );

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (App.Navigation?.NavigationStack?.Count > 0)
                        await App.Navigation.PopAsync(); // close datamanagementfile
                });
            }
            catch (Exception)
            {

            }
        }
    }
}
