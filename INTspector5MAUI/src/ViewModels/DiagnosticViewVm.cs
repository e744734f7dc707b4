/*
 * Builds the display blocks for one diagnostic page of the active device. The constructor finds
 * the page by id and splits its rows into groups, each starting at a title-type row. It picks one
 * block kind per group from the display types the group holds: diagram, error log, live data, or
 * the default double-row block. It then fills that block with one item view model per row, chosen
 * by the row's display type. Some rows attach handlers or refresh delegates so their block can
 * update later. Dispose disposes every item that implements IDisposable, and an exception while
 * building is logged, keeping the blocks added before it.
 */
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;
using INTspector5MAUI.TemplateSelectors;
using System.Collections.ObjectModel;


namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// The page layout is worked out once, in the constructor, and the result is kept in Blocks.
    /// </summary>
    public class DiagnosticViewVm : IDisposable
    {
        /// <summary>
        /// Prefix for error log entries; each catch appends the name of the method that failed.
        /// </summary>
        private static readonly string TAG = "INTspector5MAUI.ViewModels.DiagnosticViewVm";
        /// <summary>
        /// Block kind for one group. When a group matches more than one kind, the priority is
        /// Diagram, then ErrorLog, then LiveData, with Normal as the fallback.
        /// </summary>
        enum EnumDataTemplate
        {
            Normal,
            Diagram,
            ErrorLog,
            LiveData
        }
        /// <summary>
        /// Blocks in the same order as the page's rows. A block is added only if it got at least
        /// one item or is an error-log block.
        /// </summary>
        public ObservableCollection<TemplateSelectors.IModuleBlock> Blocks { get; } = new();

        /// <summary>
        /// ID selects the page from the active device's pages, and Columns is handed to targets
        /// that are DiagnosticBlock. If no page has that id, First throws
        /// InvalidOperationException. The outer catch then logs it and Blocks stays empty.
        /// </summary>
        public DiagnosticViewVm(int ID , int Columns)
        {
            try
            {
                DAOPage page = App.mDataCentral.GetActiveDAODeviceSimple().dAOPages.First(x => x.id == ID);
                // Display types that begin a new group. Because every title-setting type is in
                // this set, each group holds at most one such row, and it is the group's first
                // row.
                HashSet<int> titleIds = new HashSet<int>
                {
                    (int)EnumDisplayTyp.Bezeichnung_keine_Trennung,
                    (int)EnumDisplayTyp.Parameter_Ueberschrift,
                    (int)EnumDisplayTyp.Parameter_Ueberschrift_M1,
                    (int)EnumDisplayTyp.Wartebalken_mit_Anzeige,
                    (int)EnumDisplayTyp.Parameter_Ueberschrift_falsche_Reihenfolge,
                    (int)EnumDisplayTyp.Ueberschrift,
                };
                // Example for rows typed [Ueberschrift, Wert, Volt, Ueberschrift, Komma]: the
                // result is [[Ueberschrift, Wert, Volt], [Ueberschrift, Komma]]. Rows before the
                // first title form an untitled group of their own.
                var groupedRows = new List<List<DAODisplayValue>>();
                var current = new List<DAODisplayValue>();

                foreach (var row in page.werte)
                {
                    // The Count check stops an empty group from being added when the page's first
                    // row is a title.
                    if (titleIds.Contains(row.anzeigeTyp) && current.Count > 0)
                    {
                        groupedRows.Add(current);
                        current = new List<DAODisplayValue>();
                    }
                    current.Add(row);
                }

                // Adds the last open group. An empty page yields no groups and so no blocks.
                if (current.Count > 0)
                {
                    groupedRows.Add(current);
                }


                // If a group has any of these types, it uses the single-row block. Besides the
                // chart types, the set also lists the two-line text box, the button and the
                // filling-level types.
                HashSet<int> diagram = new HashSet<int>{
                (int)EnumDisplayTyp.Diagram_Eco_Line__Erfolg____InverterStatus,
                (int)EnumDisplayTyp.Diagram_Keine_Legende__PVModulStatus,
                (int)EnumDisplayTyp.Diagram_Keine_Legende_KnXFehler,
                (int)EnumDisplayTyp.Diagram_Legende_oben,
                (int)EnumDisplayTyp.Diagram_Legende_unten,
                (int)EnumDisplayTyp.Diagram_Zylinder_Keine_Legende__Redundanz,
                (int)EnumDisplayTyp.Diagram_Zylinder_oben,
                (int)EnumDisplayTyp.Diagram_Zylinder_unten,
                (int)EnumDisplayTyp.Diagramm_Kanten_Keine_Legende_oben,
                (int)EnumDisplayTyp.Diagramm_Kanten_Keine_Legende_unten,
                (int)EnumDisplayTyp.Diagramm_Kanten_Zahlen_oben,
                (int)EnumDisplayTyp.Textbox_rechts_2Zeilen_3Kontrast_und_Beschriftung,
                (int)EnumDisplayTyp.Button_links_und_Text,
                (int)EnumDisplayTyp.Fuellstandsanzeige,
                (int)EnumDisplayTyp.Diagramm1,
                };
                // Error-log types. A group is checked against them only if it has no diagram-set
                // type.
                HashSet<int> error = new HashSet<int>{
                (int)EnumDisplayTyp.Fehlerkategorien,
                (int)EnumDisplayTyp.Fehlerkontingente,
                (int)EnumDisplayTyp.PYF_Fehlerspeicher,
                (int)EnumDisplayTyp.Fehlerspeicher,
                };
                // A group with a LiveData row and no diagram or error type gets the live-data
                // block.
                HashSet<int> liveData = new HashSet<int>{
                (int)EnumDisplayTyp.LiveData
                };
                foreach (var group in groupedRows)
                {
                    // All four candidate blocks are created for every group, but only the one
                    // picked below is used; the others are thrown away.
                    ModuleDoubleRowBlock totalBlock = new ModuleDoubleRowBlock();
                    var block_diagram = new ModuleSingleRowBlock();
                    var block_error = new DiagnosticModuleErrorLogBlock();
                    var blockLiveData = new DiagnosticModuleLiveDataBlock();

                    // Example: a group holding both a Diagram_Legende_oben row and a
                    // Fehlerspeicher row becomes Diagram. Its error row then does nothing, because
                    // the error cases below need an error-log target.
                    var block = group.Any(v => diagram.Contains(v.anzeigeTyp)) ? EnumDataTemplate.Diagram :
                    group.Any(v => error.Contains(v.anzeigeTyp)) ? EnumDataTemplate.ErrorLog :
                    group.Any(v => liveData.Contains(v.anzeigeTyp)) ? EnumDataTemplate.LiveData :
                    EnumDataTemplate.Normal;
                    // The casts give all switch arms the shared IModuleBlock type.
                    var target = block switch
                    {
                        EnumDataTemplate.Diagram => (IModuleBlock)block_diagram,
                        EnumDataTemplate.ErrorLog => (IModuleBlock)block_error,
                        EnumDataTemplate.LiveData => (IModuleBlock)blockLiveData,
                        _ => (IModuleBlock)totalBlock
                    };
                    // The column count is set only on targets that derive from DiagnosticBlock.
                    if (target is DiagnosticBlock diagnostic)
                    {
                        diagnostic.Columns = Columns;
                    }
                    // Each row is turned into at most one item according to its display type. Rows
                    // whose type matches no case add nothing.
                    foreach (var v in group)
                    {
                        switch ((EnumDisplayTyp)v.anzeigeTyp)
                        {

                            case EnumDisplayTyp.Bezeichnung_keine_Trennung:
                            case EnumDisplayTyp.Parameter_Ueberschrift:
                            case EnumDisplayTyp.Parameter_Ueberschrift_M1:
                            case EnumDisplayTyp.Parameter_Ueberschrift_falsche_Reihenfolge:
                            case EnumDisplayTyp.Ueberschrift:
                                {
                                    // By the grouping rule, this runs at most once per group, for
                                    // its first row.
                                    target.Title = v.Beschriftung;
                                    break;
                                }
                            // A wait-bar row sets the title and waiting state now. It then listens
                            // for changes so the title keeps following the value.
                            case EnumDisplayTyp.Wartebalken_mit_Anzeige:
                                {
                                    UpdateTitle(v, target);
                                    v.PropertyChanged += async (s, e) =>
                                    {
                                        try
                                        {
                                            // Only changes to Wert or WaitImageActive matter for
                                            // the title; other property changes are ignored.
                                            if (e.PropertyName == nameof(DAODisplayValue.Wert) || e.PropertyName == nameof(DAODisplayValue.WaitImageActive))
                                            {
                                                if(s is DAODisplayValue valueChanged)
                                                    UpdateTitle(valueChanged, target);
                                            }
                                            await Task.CompletedTask;

                                        }
                                        catch (Exception ex)
                                        {
                                            // Errors raised inside the handler are logged here and
                                            // do not leave the event callback.
                                            INTError.ErrEintrag(TAG + ".DiagnosticViewVm", ex);
                                        }
                                    };
                                    break;
                                }
                            // Rows of these types become image-with-value items.
                            case EnumDisplayTyp.Bezeichnung_oben:
                            case EnumDisplayTyp.Bezeichnung_unten:
                            case EnumDisplayTyp.Status_oben:
                            case EnumDisplayTyp.Status_unten:
                            case EnumDisplayTyp.Textbox_rechts:
                            case EnumDisplayTyp.PhotovoltaicProduction:
                            case EnumDisplayTyp.PhotovoltaicNotStarted:
                            case EnumDisplayTyp.PhotovoltaicError:
                            case EnumDisplayTyp.PhotovoltaicDebugMode:
                            case EnumDisplayTyp.Wechselrichter_Fehler:
                                {
                                    target.Items.Add(new DiagnosticValueImageItem(v));
                                    break;
                                }
                            // Rows of these numeric, counter, time, maintenance and measurement
                            // types become plain value items.
                            case EnumDisplayTyp.Zahl_oben:
                            case EnumDisplayTyp.Wert:
                            case EnumDisplayTyp.Zahl_oben_mit_Bit:
                            case EnumDisplayTyp.Zahl_unten:
                            case EnumDisplayTyp.Zahl_RPLin_Mode_rechts:
                            case EnumDisplayTyp.Zahl_unten_mit_Bit:
                            case EnumDisplayTyp.Zeitabstand_Liste_oben:
                            case EnumDisplayTyp.Zeitabstand_Liste_unten:
                            case EnumDisplayTyp.Zeitabstand_Liste_Fehlerkontingent_oben:
                            case EnumDisplayTyp.Zeitabstand_Liste_Fehlerkontingent_unten:
                            case EnumDisplayTyp.Ereignis_Zaehler_RPLin__Zaehler_RPLin_Datum_und_Zeit_oben:
                            case EnumDisplayTyp.Ereignis_Zaehler_RPLin__Zaehler_RPLin_Datum_und_Zeit_unten:
                            case EnumDisplayTyp.Volt:
                            case EnumDisplayTyp.Volt_IntWert__Spannungsanzeige:
                            case EnumDisplayTyp.Strom__mA_:
                            case EnumDisplayTyp.Temperatur:
                            case EnumDisplayTyp.Liste_Mode01:
                            case EnumDisplayTyp.Geraeteschutz1:
                            case EnumDisplayTyp.Geraeteschutz2:
                            case EnumDisplayTyp.Geraeteschutz3:
                            case EnumDisplayTyp.Geraeteschutz4:
                            case EnumDisplayTyp.Geraeteschutz5:
                            case EnumDisplayTyp.Geraeteschutz6:
                            case EnumDisplayTyp.Geraeteschutz7:
                            case EnumDisplayTyp.Geraeteschutz8:
                            case EnumDisplayTyp.Geraeteschutz9:
                            case EnumDisplayTyp.Geraeteschutz10:
                            case EnumDisplayTyp.Geraeteschutz11:
                            case EnumDisplayTyp.ProtectionStatus1:
                            case EnumDisplayTyp.ProtectionStatus2:
                            case EnumDisplayTyp.Fehlerereignis_Mode01:
                            case EnumDisplayTyp.Kraftstoff:
                            case EnumDisplayTyp.Akku_Kapazitaet:
                            case EnumDisplayTyp.Akku_Zyklen:
                            case EnumDisplayTyp.E_Heiz_Ein_Zaehler:
                            case EnumDisplayTyp.E_Heiz_Ein_Zaehler_ActualSet:
                            case EnumDisplayTyp.TF1_not_ok_Counter:
                            case EnumDisplayTyp.TF1_not_ok_Counter_x10_mit_Anzeige:
                            case EnumDisplayTyp.TF2_not_ok_Counter:
                            case EnumDisplayTyp.TF2_not_ok_Counter_x10_mit_Anzeige:
                            case EnumDisplayTyp.MotorOil:
                            case EnumDisplayTyp.MotorOil_Inactive:
                            case EnumDisplayTyp.Wartung_Serviceintervall_Maxdauer:
                            case EnumDisplayTyp.Wartung_Stundenzaehler_1_8____gesamt:
                            case EnumDisplayTyp.Wartung_Stundenzaehler_1_8_seit_letzter_Wartung:
                            case EnumDisplayTyp.Wartung_Wartungsintervall_Rest_Liter:
                            case EnumDisplayTyp.Wartung_Wartungsintervall_Rest_Stunden:
                            case EnumDisplayTyp.Wartung_Wartungsintervall_Rest_Stunden_vorwaerts:
                            case EnumDisplayTyp.Wartung_Zaehler_ServiceohneVerbrennung:
                            case EnumDisplayTyp.Wartung_Zaehler_ServiceohneVerbrennung_Rest:
                            case EnumDisplayTyp.Wartung_Serviceintervall_Rest_Liter:
                            case EnumDisplayTyp.Wartung_Liter_Sollwert_in_Liter:
                            case EnumDisplayTyp.Wartung_Zeit_Sollwert:
                            case EnumDisplayTyp.Wartung_Zeitliche_Wartung:
                            case EnumDisplayTyp.Wartung_Zeitliche_Wartung_Restlaufzeit:
                            case EnumDisplayTyp.Stundenzaehler_Timer_BS_rueckwaerts:
                            case EnumDisplayTyp.Timer_aktiv:
                            case EnumDisplayTyp.Ausschaltzeit:
                            case EnumDisplayTyp.LIN_Daten:
                            case EnumDisplayTyp.LIN:
                            case EnumDisplayTyp.Prozent:
                            case EnumDisplayTyp.Powerfactor:
                            case EnumDisplayTyp.Dauer:
                                {
                                    target.Items.Add(new DiagnosticValueItem(v));
                                    break;
                                }
                            // This type is also in the diagram set, so its group uses the
                            // single-row block.
                            case EnumDisplayTyp.Textbox_rechts_2Zeilen_3Kontrast_und_Beschriftung:
                                {
                                    target.Items.Add(new DiagnosticDropDownItem(v));
                                    break;
                                }
                            // Symbol and picture types become image items.
                            case EnumDisplayTyp.symbols_checkbox_active_inactive_1_2_numbers:
                            case EnumDisplayTyp.symbols_checkbox:
                            case EnumDisplayTyp.symbols_lock:
                            case EnumDisplayTyp.symbols_OK_NOTOK_INFO:
                            case EnumDisplayTyp.symbols_TRUE_FALSE_INFO:
                            case EnumDisplayTyp.symbols_YES_NO__12Uhr_Symbol:
                            case EnumDisplayTyp.symbols_sportbar_symbol:
                            case EnumDisplayTyp.symbols_arrow_up_down:
                            case EnumDisplayTyp.symbols_pump:
                            case EnumDisplayTyp.symbols_filling_level:
                            case EnumDisplayTyp.symbols_offline:
                            case EnumDisplayTyp.Thermometer:
                            case EnumDisplayTyp.WaterLevel:
                            case EnumDisplayTyp.Picture:
                            case EnumDisplayTyp.PhotovoltaicTracker:
                            case EnumDisplayTyp.meterInnoBaseind:
                            case EnumDisplayTyp.OutputState:
                            case EnumDisplayTyp.Tracker_Direction:
                                {
                                    target.Items.Add(new DiagnosticImageItem(v));
                                    break;
                                }
                            // Komma rows become text items.
                            case EnumDisplayTyp.Komma:
                                {
                                    target.Items.Add(new DiagnosticTextItem(v));
                                    break;
                                }
                            // Status types become status items.
                            case EnumDisplayTyp.Status_rechts:
                            case EnumDisplayTyp.Status_rechts_farbig:
                            case EnumDisplayTyp.Modulstatus:
                            case EnumDisplayTyp.StatusUniversell:
                                {
                                    target.Items.Add(new DiagnosticStatusItem(v));
                                    break;
                                }
                            // Becomes a command button item; its group is a single-row block
                            // because this type is in the diagram set.
                            case EnumDisplayTyp.Button_links_und_Text:
                                {
                                    target.Items.Add(new DiagnosticCommandButtonItem(v));
                                    break;
                                }
                            // Becomes a filling-height item; this type is in the diagram set too.
                            case EnumDisplayTyp.Fuellstandsanzeige:
                                {
                                    target.Items.Add(new DiagnosticRelativeFillingHeightItem(v));
                                    break;
                                }
                            case EnumDisplayTyp.Diagram_Eco_Line__Erfolg____InverterStatus:
                            case EnumDisplayTyp.Diagram_Keine_Legende__PVModulStatus:
                            case EnumDisplayTyp.Diagram_Keine_Legende_KnXFehler:
                            case EnumDisplayTyp.Diagram_Legende_oben:
                            case EnumDisplayTyp.Diagram_Legende_unten:
                            case EnumDisplayTyp.Diagramm1:
                                {
                                    // A chart row without DiagrammData adds no item. If every row
                                    // in the group is skipped, the block is dropped later.
                                    if (v.DiagrammData != null)
                                        target.Items.Add(new DiagnosticCircularChartItem(v));
                                    break;
                                }
                            case EnumDisplayTyp.Diagram_Zylinder_Keine_Legende__Redundanz:
                            case EnumDisplayTyp.Diagram_Zylinder_oben:
                            case EnumDisplayTyp.Diagram_Zylinder_unten:
                            case EnumDisplayTyp.Diagramm_Kanten_Keine_Legende_oben:
                            case EnumDisplayTyp.Diagramm_Kanten_Keine_Legende_unten:
                            case EnumDisplayTyp.Diagramm_Kanten_Zahlen_oben:
                                {
                                    // Same rule for the column-chart types: no DiagrammData, no
                                    // item.
                                    if (v.DiagrammData != null)
                                        target.Items.Add(new DiagnosticColumnChartItem(v));
                                    break;
                                }
                            case EnumDisplayTyp.Fehlerkategorien:
                            case EnumDisplayTyp.Fehlerspeicher:
                                {
                                    // This only runs when the group was routed to the error-log
                                    // block. Under a diagram target the row is ignored.
                                    if (target is DiagnosticModuleErrorLogBlock block_error_1)
                                    {
                                        // The delegate is kept on the block so the list can be
                                        // rebuilt on demand. Each run clears Items and adds one
                                        // item per ErrorData entry, so running it again gives no
                                        // duplicates. A later error row in the same group replaces
                                        // this delegate.
                                        block_error_1.RefreshRequested = () =>
                                        {
                                            block_error_1.Items.Clear();
                                            foreach (var FM in v.ErrorData)
                                            {
                                                block_error_1.Items.Add(new DiagnosticErrorLogItem(FM));
                                            }
                                        };
                                        // Runs once right away to fill the first list.
                                        block_error_1.RefreshRequested?.Invoke();
                                        block_error_1.Header = App.mDataCentral.GetLocalizedString("b_AktuellesEreignis");
                                        block_error_1.ButtonText = App.mDataCentral.GetLocalizedString("b_RefreshTime");
                                    }
                                    break;
                                }
                            // Error-quota block. A later row of this kind in the same group
                            // replaces the delegate; no Header is set here.
                            case EnumDisplayTyp.Fehlerkontingente:
                                {
                                    if (target is DiagnosticModuleErrorLogBlock block_error_2)
                                    {
                                        block_error_2.RefreshRequested = () =>
                                        {
                                            block_error_2.Items.Clear();
                                            // Only even register indexes in 80..119 are used,
                                            // giving 20 entries. For example, 80 maps to 0, 82 to
                                            // 1 and 118 to 19. ElementAt throws if ErrorData has
                                            // fewer entries than the index needs.
                                            for (var index = 80; index <= 119; index++)
                                            {
                                                if (index % 2 == 0)
                                                {
                                                    var fehlerIndex = (index - 80) / 2;
                                                    // Takes the second value of the raw diagnostic
                                                    // register at that index. It is used to set both the
                                                    // time difference and the absolute time on the
                                                    // matching error entry.
                                                    var fehlerZeit = App.mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(index).GetValue2();
                                                    App.mDataCentral.SetTimeDiff_future(v.ErrorData.ElementAt(fehlerIndex), fehlerZeit);
                                                    App.mDataCentral.SetTimeAbsolut_future(fehlerIndex, fehlerZeit, v.ErrorData, App.mDataCentral.GetActualDevice());
                                                }
                                            }
                                            // Items are added only after all 20 times are updated,
                                            // so every item shows times from this refresh.
                                            foreach (var e in v.ErrorData)
                                            {
                                                block_error_2.Items.Add(new DiagnosticErrorLogKontItem(e));
                                            }
                                        };
                                        // The first run happens while the block is built, so an
                                        // exception here is caught by the constructor's catch.
                                        block_error_2.RefreshRequested?.Invoke();
                                        block_error_2.ButtonText = App.mDataCentral.GetLocalizedString("b_RefreshTime");
                                    }
                                    break;
                                }
                            case EnumDisplayTyp.PYF_Fehlerspeicher:
                                {
                                    if (target is DiagnosticModuleErrorLogBlock block_error_3)
                                    {
                                        // Prepares the event memory first, because
                                        // DisplayEreignisspeicher is read right after.
                                        v.InitializeEreignisspeicher();
                                        if (v != null)
                                        {
                                            // Only entries with Beschrieben set become items.
                                            // Their Clicked flag is reset so each item starts
                                            // unselected.
                                            var initialItems = new List<ModuleItem>(v.DisplayEreignisspeicher.Count);
                                            foreach (var item in v.DisplayEreignisspeicher)
                                            {
                                                if (item.Beschrieben)
                                                {
                                                    item.Clicked = false;
                                                    initialItems.Add(new DiagnosticEventLogItem(item));
                                                }
                                            }
                                            block_error_3.Items.Clear();
                                            // Items is replaced with a new collection holding only
                                            // the written entries found at build time.
                                            block_error_3.Items = new ObservableCollection<ModuleItem>(initialItems);
                                        }
                                        // Refresh does nothing while there is no connection. It
                                        // also does nothing while ButtonText already shows the
                                        // localized updating text, so that text works as the busy
                                        // flag. Example: a second tap during a read sees the
                                        // updating text and returns at once.
                                        block_error_3.RefreshRequested = async () =>
                                        {
                                            try
                                            {
                                                if (App.mDataCentral.GetConnectTyp() != EnumConnectTyp.None && block_error_3.ButtonText != App.mDataCentral.GetLocalizedString("b_Updating"))
                                                {
                                                    block_error_3.ButtonText = App.mDataCentral.GetLocalizedString("b_Updating");
                                                    foreach (var item in v.DisplayEreignisspeicher)
                                                    {
                                                        // Marks every entry as unwritten, so only entries
                                                        // read again during this run are shown.
                                                        item.Beschrieben = false;
                                                    }
                                                    // The flags are set before PYFStart so the read
                                                    // starts in the refresh-all flow with the button
                                                    // marked active.
                                                    App.mDataCentral.cC.IsPYFButtonActive = true;
                                                    App.mDataCentral.cC.SetFlowControl(EnumFlowControl.eRefreshAllButtonClicked);
                                                    App.mDataCentral.cC.PYFStart();
                                                    block_error_3.Items.Clear();
                                                    // Waits 2.5 seconds after starting before the first
                                                    // poll.
                                                    await Task.Delay(2500);
                                                    // Polls once per second while the read is running.
                                                    // This happens only over Bluetooth or Serial; other
                                                    // connection types skip the loop and go straight to
                                                    // resetting the button.
                                                    while (App.mDataCentral.cC.dAOPYF.Info.Lesevorgang &&
                                                        (App.mDataCentral.GetConnectTyp() == EnumConnectTyp.Bluetooth || App.mDataCentral.GetConnectTyp() == EnumConnectTyp.Serial))
                                                    {
                                                        foreach (var item in v.DisplayEreignisspeicher)
                                                        {
                                                            if (item.Beschrieben)
                                                            {
                                                                item.Clicked = false;
                                                                var index = item.AnzeigeIndex;
                                                                // AnzeigeIndex keys the items, so an entry found
                                                                // again in a later poll is not added twice.
                                                                if (!block_error_3.Items.OfType<DiagnosticEventLogItem>().Any(x => x.AnzeigeIndex == index))
                                                                {
                                                                    block_error_3.Items.Add(new DiagnosticEventLogItem(item));
                                                                }
                                                            }
                                                        }
                                                        await Task.Delay(1000);
                                                    }
                                                    // Clears the active flag and restores the button
                                                    // text, so a new refresh can be accepted.
                                                    App.mDataCentral.cC.IsPYFButtonActive = false;
                                                    block_error_3.ButtonText = App.mDataCentral.GetLocalizedString("b_UpdateEventlist");
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                INTError.ErrEintrag(TAG + ".DiagnosticViewVm", e);
                                            }
                                        };
                                        // Unlike the other error blocks, the delegate is not run
                                        // here. The first content is the list built above.
                                        block_error_3.ButtonText = App.mDataCentral.GetLocalizedString("b_UpdateEventlist");
                                    }
                                    break;
                                }
                            case EnumDisplayTyp.LiveData:
                                {
                                    if (target is DiagnosticModuleLiveDataBlock blockLive)
                                    {
                                        // The item is built from the device's liveData, not from
                                        // the row, so each LiveData row adds another item for the
                                        // same data.
                                        blockLive.Items.Add(new DiagnosticLiveDataItem(App.mDataCentral.GetActiveDAODeviceSimple().liveData));
                                    }
                                    break;
                                }

                        }
                    }
                    // An empty error-log block is kept because it can be filled later through
                    // RefreshRequested. Other empty blocks are dropped, and an empty title hides
                    // the title area.
                    if (target.Items.Count > 0 || target is DiagnosticModuleErrorLogBlock)
                    {
                        if (string.IsNullOrEmpty(target.Title)) target.IsTitleVisible = false;
                        Blocks.Add(target);
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DiagnosticViewVm", ex);
            }
        }
        /// <summary>
        /// Disposes only the items now in each block's Items. The blocks themselves and the Blocks
        /// collection are left unchanged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (var block in Blocks)
                {
                    // Items that don't implement IDisposable are skipped.
                    foreach (var item in block.Items)
                    {
                        (item as IDisposable)?.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Dispose", ex);
            }
        }

        /// <summary>
        /// Copies WaitImageActive to the block and builds the title from the label and the value.
        /// Example: label "Pressure" with value "3" gives "Pressure - 3". A blank value or "--"
        /// gives just "Pressure". A null label counts as empty.
        /// </summary>
        private void UpdateTitle(DAODisplayValue v, IModuleBlock target)
        {
            try
            {
                target.IsWaiting = v.WaitImageActive;
                string title = v.Beschriftung ?? string.Empty;
                if (string.IsNullOrWhiteSpace(v.Wert) || v.Wert == "--")
                {
                    target.Title = title ?? "";
                }
                else
                {
                    target.Title = title + " - " + v.Wert;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".UpdateTitle", ex);
            }
        }
    }
}
