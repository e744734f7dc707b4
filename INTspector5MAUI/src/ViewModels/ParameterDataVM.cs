/*
 * Drives the parameter page of the active device. SetUp keeps the registers that carry a parameter
 * object and wraps each one in a display parameter. It builds an overview tab plus one tab per
 * group that has registers, then checks all rules once. ShowTab creates a group's view and view
 * model the first time and reuses them from two caches after that. RecalcRules evaluates every
 * rule against the registers' new values; it runs on setup, after imports and through the callback
 * handed to each group view model. Sending is refused while any display parameter has an error.
 * The import event subscription lasts until Dispose.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Pages.PopupPages;
using INTspector5MAUI.Services;
using INTspector5MAUI.TemplateSelectors;
using Mopups.Services;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;
using static XamarinDatalayerPCL.Misc.Helpers;
using DAORuleStatus = XamarinDatalayerPCL.DAO.RuleStatus;
using RuleStatus = INTspector5MAUI.Helpers.RuleStatus;

namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// ViewModel der Parameterseite: Übersicht der Parametergruppen, Bearbeiten der Parameter einer Gruppe,
    /// Prüfen der Parameterregeln und Senden der geänderten Parameter an das Gerät.
    /// </summary>
    public class ParameterDataVM : BaseVM, IDisposable
    {
        private static readonly string TAG = "INTspector5MAUI.ViewModels.ParameterDataVM";

        /// <summary>
        /// Tab-ID der Übersicht (die Gruppen haben ihre Gruppe_ID)
        /// </summary>
        private const int OverviewId = 0;

        /// <summary>
        /// _registers and _displayParameters are filled together in SetUp, one display parameter
        /// per register. Both lists only hold registers whose paraObj is set.
        /// </summary>
        private readonly RuleEngine _ruleEngine = new RuleEngine();
        private readonly List<DAOParaRegister> _registers = [];
        private readonly List<DAODisplayParameter> _displayParameters = [];
        /// <summary>
        /// Key OverviewId (0) holds the overview view. Every other key is a group's Gruppe_ID.
        /// </summary>
        private readonly Dictionary<int, View> _contentCache = [];       // key = Gruppe_ID
        /// <summary>
        /// Only groups get an entry here. The overview has no ParameterViewVm.
        /// </summary>
        private readonly Dictionary<int, ParameterViewVm> _moduleVmCache = []; // key = Gruppe_ID

        public ObservableCollection<ParameterTab> Tabs { get; } = new();

        /// <summary>
        /// Assigned only in SetUp, without a change notification, before the overview view that
        /// binds to it is created.
        /// </summary>
        public ParameterOverviewVm ParameterOverviewPage { get; private set; }

        private ParameterViewVm _parameterModulePage;
        public ParameterViewVm ParameterModulePage
        {
            get => _parameterModulePage;
            private set => SetProperty(ref _parameterModulePage, value);
        }

        private View _currentContent;
        public View CurrentContent
        {
            get => _currentContent;
            private set => SetProperty(ref _currentContent, value);
        }

        private int _columns = 2;
        public int Columns
        {
            get => _columns;
            set => SetProperty(ref _columns, value);
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public ICommand SelectTabCommand { get; }
        public ICommand OpenModuleCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand ButtonCommand { get; }

        /// <summary>
        /// Legt Tabs, Übersicht und Anzeigeparameter aus den Parametern des aktiven Geräts an
        /// </summary>
        public ParameterDataVM()
        {
            try
            {
                // A null tab parameter is ignored.
                SelectTabCommand = new Command<ParameterTab>(tab =>
                {
                    try
                    {
                        if (tab is null) return;
                        ShowTab(tab.Id);
                    }
                    catch (Exception ex)
                    {
                        INTError.ErrEintrag(TAG + "." + nameof(ParameterDataVM), ex);
                    }
                });

                // This takes a group id directly rather than a ParameterTab, for example from the
                // overview's group buttons.
                OpenModuleCommand = new Command<int>(ShowTab);

                HelpCommand = new Command<HelpCommandParameter>(async param => await ShowParameterHelpAsync(param));

                ButtonCommand = new Command<string>(async key => await ButtonTappedAsync(key));

                // Subscribing adds this instance to ParameterImportBus.Imported. It stays there
                // until Dispose removes the handler.
                SetUp();
                ParameterImportBus.Imported += OnParametersImported;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(ParameterDataVM), ex);
            }
        }

        #region "Tabs"
        /// <summary>
        /// Parametergruppen des Geräts als Tabs und Übersicht
        /// </summary>
        private void SetUp()
        {
            try
            {
                DAODeviceSimpleNew device = App.mDataCentral.GetActiveDAODeviceSimple();
                Title = App.mDataCentral.GetLocalizedString("b_ParameterData");

                FileExternalHelper.LoadDemoParameter();

                if (device?.dAOParaRegister != null)
                {
                    foreach (DAOParaRegister reg in device.dAOParaRegister)
                    {
                        // Registers without paraObj are skipped because the grouping, sorting and
                        // rule code all dereference paraObj.
                        if (reg?.paraObj == null) continue;
                        _registers.Add(reg);
                        // der neue Wert wird angezeigt: er bleibt nach einem Import oder einer Änderung
                        _displayParameters.Add(new DAODisplayParameter { dAOParaRegister = reg, WhichValue = 3 });
                    }
                }

                List<DAOParaGroup> groups = [];
                if (device?.dAODevice != null)
                {
                    // A null result from the database counts as no groups. A group is kept only if
                    // at least one register has its Gruppe_ID, so no tab is ever empty.
                    groups = (App.mDataCentral.diagnosticDB.GetAllParaGroups(device.dAODevice.DP_ID, device.Visu_ID) ?? [])
                        .Where(g => _registers.Any(r => r.paraObj.Gruppe_ID == g.Gruppe_ID))
                        .ToList();
                }

                // The overview tab always comes first, with id 0, followed by the groups in
                // database order.
                Tabs.Add(new ParameterTab(OverviewId, App.mDataCentral.GetLocalizedString("b_Overview")));
                foreach (DAOParaGroup group in groups)
                {
                    Tabs.Add(new ParameterTab(group.Gruppe_ID, App.mDataCentral.GetLocalizedString(group.Uebersetzungs_ID)));
                }

                ParameterOverviewPage = new ParameterOverviewVm(groups);
                // The overview view binds to this view model, not to ParameterOverviewPage, and is
                // cached under OverviewId.
                CurrentContent = new ContentViews.ParameterOverview { BindingContext = this };
                _contentCache[OverviewId] = CurrentContent;

                SetSelected(OverviewId);
                // The rules are checked once here so that rule states show before anything is
                // edited.
                RecalcRules(null);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(SetUp), ex);
            }
        }

        /// <summary>
        /// Markiert den Tab mit der ID id
        /// </summary>
        private void SetSelected(int id)
        {
            try
            {
                foreach (ParameterTab tab in Tabs)
                {
                    tab.IsSelected = tab.Id == id;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(SetSelected), ex);
            }
        }

        /// <summary>
        /// Zeigt die Übersicht oder die Parameter der Gruppe id
        /// </summary>
        private void ShowTab(int id)
        {
            try
            {
                SetSelected(id);

                // For a cached tab, the cached view model and view are restored together. For the
                // overview, ParameterModulePage keeps the last group's view model.
                if (_contentCache.TryGetValue(id, out var cached))
                {
                    if (_moduleVmCache.TryGetValue(id, out var vmCached))
                        ParameterModulePage = vmCached;
                    CurrentContent = cached;
                    return;
                }

                // IsLoading is reset in the finally block, even when building the group view
                // fails.
                IsLoading = true;
                // Only the parameters of group id are taken, ordered by the register's GetSort
                // value.
                List<DAODisplayParameter> groupParameters = _displayParameters
                    .Where(p => p.dAOParaRegister.paraObj.Gruppe_ID == id)
                    .OrderBy(p => p.dAOParaRegister.GetSort())
                    .ToList();

                // RecalcRules is passed as a callback so that edits inside the group can re-run
                // the checks for all parameters.
                ParameterModulePage = new ParameterViewVm(id, groupParameters, RecalcRules);
                var content = new ContentViews.ParameterView { BindingContext = this };
                _moduleVmCache[id] = ParameterModulePage;
                _contentCache[id] = content;
                CurrentContent = content;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(ShowTab), ex);
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion

        #region "Regeln"
        /// <summary>
        /// Prüft die Parameterregeln aller Parameter mit den neuen Werten und setzt ihren Regelstatus
        /// </summary>
        /// <param name="changed">geänderter Parameter (alle Regeln werden neu geprüft)</param>
        public void RecalcRules(HelpCommandParameter changed)
        {
            try
            {
                // Maps each Parameter_ID to its register's new value. If two registers share an
                // id, the later one wins.
                var values = new Dictionary<int, double>();
                foreach (DAOParaRegister reg in _registers)
                {
                    values[reg.paraObj.Parameter_ID] = reg.GetNeuerWert();
                }

                foreach (DAODisplayParameter dp in _displayParameters)
                {
                    string regeln = dp.dAOParaRegister.GetParaRegeln();
                    if (string.IsNullOrWhiteSpace(regeln)) continue;

                    // Rule ids are separated by semicolons. For "12; 15;x", rules 12 and 15 are
                    // checked and "x" is skipped.
                    foreach (string regelId in regeln.Split(';'))
                    {
                        if (!int.TryParse(regelId.Trim(), out int id)) continue;

                        // Each rule is looked up again for every parameter on every call. An id
                        // with no rule in the database is skipped.
                        DAOParaRule regel = App.mDataCentral.diagnosticDB.GetParaRegel(id);
                        if (regel == null) continue;

                        RuleEvaluation evaluation = _ruleEngine.Evaluate(new RuleEngine.ParameterRule
                        {
                            ParameterRegelId = id,
                            Expression = regel.Regel,
                            TranslationId = regel.Uebersetzungs_ID
                        }, values);

                        // Fail maps to WarningPopUp. Every other status maps to Warning, and the
                        // flag is true whenever the status is not Pass. So a passing rule ends up
                        // with Warning and false.
                        dp.SetRuleState(id,
                            evaluation.Status == RuleStatus.Fail ? DAORuleStatus.WarningPopUp : DAORuleStatus.Warning,
                            evaluation.Status != RuleStatus.Pass,
                            evaluation.TranslationId);
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(RecalcRules), ex);
            }
        }
        #endregion

        #region "Buttons und Hilfe"
        /// <summary>
        /// Buttons der Übersicht und der Gruppen: zurück zur Übersicht, abbrechen, senden
        /// </summary>
        private async Task ButtonTappedAsync(string key)
        {
            try
            {
                switch (key)
                {
                    case "back":
                        ShowTab(OverviewId);
                        break;
                    case "cancel":
                        await App.Navigation.PopAsync();
                        break;
                    case "send":
                        // Sending is refused while any parameter in any group, including groups
                        // never opened, has HasError set.
                        List<DAODisplayParameter> errors = _displayParameters.Where(p => p.HasError).ToList();
                        if (errors.Count > 0)
                        {
                            // Texts are localized and then made distinct, so a rule broken by
                            // several parameters is listed once.
                            string message = string.Join(Environment.NewLine, errors
                                .SelectMany(p => p.Violations)
                                .Select(v => App.mDataCentral.GetLocalizedString(v.TranslationId))
                                .Distinct());
                            await PopupHelper.PopUpInfobox(App.mDataCentral.GetLocalizedString("b_TypError"), message, App.mDataCentral.GetLocalizedString("b_OK"));
                            return;
                        }
                        // The transfer page gets a new list that holds the same register objects.
                        await App.Navigation.PushAsync(new Pages.ParameterTransfer(_registers.ToList(), ParaTransferTyp.TransferParameter));
                        break;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(ButtonTappedAsync), ex);
            }
        }

        /// <summary>
        /// Hilfe zu einem Parameter: sein Name und die Texte der verletzten Regeln
        /// </summary>
        private async Task ShowParameterHelpAsync(HelpCommandParameter param)
        {
            try
            {
                if (param is null) return;

                // The id is padded to five digits, so 42 becomes "00042", giving the keys
                // "p_h_00042" and "p_b_00042".
                string id = param.Id.ToString("00000");
                DAODisplayParameter dp = _displayParameters.FirstOrDefault(p => p.dAOParaRegister.paraObj.Parameter_ID == param.Id);
                // With no rule violations, the parameter's general help text is shown. Otherwise
                // the localized texts of its violated rules are shown, one per line.
                string text = dp is null || dp.Violations.Count == 0
                    ? App.mDataCentral.GetLocalizedString("p_h_" + id)
                    : string.Join(Environment.NewLine, dp.Violations.Select(v => App.mDataCentral.GetLocalizedString(v.TranslationId)));

                ObservableCollection<ButtonItem> buttons =
                [
                    new() { Text = App.mDataCentral.GetLocalizedString("b_OK"), Key = "abort" }
                ];

                await MopupService.Instance.PushAsync(new HelpPopup(App.mDataCentral.GetLocalizedString("p_b_" + id), text, buttons));
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(ShowParameterHelpAsync), ex);
            }
        }

        /// <summary>
        /// Datenverwaltung der Parameterseite: kpd öffnen und speichern
        /// </summary>
        protected override void TappedDatamanagement()
        {
            try
            {
                // This page offers only kpd, for both opening and saving.
                base.TappedDatamanagement([EnumDatamanagementOpenShow.kpd], [EnumDatamanagementSaveShow.kpd]);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(TappedDatamanagement), ex);
            }
        }
        #endregion

        #region "Import"
        /// <summary>
        /// Übernimmt die Werte einer geöffneten kpd-Datei als neue Werte der Parameter
        /// </summary>
        private void OnParametersImported(object sender, ParametersImportedEventArgs e)
        {
            try
            {
                foreach (DAODisplayParameter dp in _displayParameters)
                {
                    DAOParaRegister reg = dp.dAOParaRegister;
                    // Values are keyed by Parameter_ID. Parameters missing from the file keep
                    // their current values and flags.
                    if (!e.Values.TryGetValue(reg.paraObj.Parameter_ID, out string value)) continue;

                    // The text and multi-enum types take the raw string. All other types take it
                    // only if it parses as an int.
                    if (reg.GetParaTyp() == (int)PARATYP.T_Text || reg.GetParaTyp() == (int)PARATYP.T_Multi_Enum16pos)     // Textparameter
                    {
                        reg.SetNeuerText(value);
                    }
                    else if (int.TryParse(value, out int wert))
                    {
                        reg.SetNeuerWert(wert);
                        // The picker follows only when the value is a valid index. With three
                        // items, 2 selects the third item and 5 leaves the picker unchanged.
                        if (dp.PickerItemSource != null && wert >= 0 && wert < dp.PickerItemSource.Count)
                            dp.PickerSelectedItem = dp.PickerItemSource[wert];
                    }
                    // This runs for every parameter found in the file, whichever branch above
                    // applied.
                    dp.WhichValue = 3;     // neuen Wert anzeigen
                    dp.IsChanged = true;
                    dp.TouchUi();
                }
                // The rules are checked once, after all imported values are set.
                RecalcRules(null);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + "." + nameof(OnParametersImported), ex);
            }
        }
        #endregion

        public void Dispose()
        {
            // Dispose only removes the import handler. The cached views and view models are not
            // released here.
            ParameterImportBus.Imported -= OnParametersImported;
        }
    }
}
