/*
 * Builds the page and display-value model for one device from the diagnostic database and stores
 * it on that device's DAO. SeitenFuellen picks the page query by access level, turns each
 * TelegrammInfo row into a DAODisplayValue with placeholder text, and records telegram ids in the
 * shared lists ListeDeviceTelegramme, ListeParaInDatenanzeige and LiveParameters. Diagram rows are
 * attached to a host row: each diagram telegram checks the row at PositionAufSeite - 1. If that
 * row has a matching type it reuses or extends that row's DiagrammData; otherwise it uses the row
 * at PositionAufSeite. The finished pages replace the device's dAOPages only after every page is
 * built, and any exception is logged instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Reads the pages for the device at geraeteIndex in the daoFactory list and rebuilds its
        /// dAOPages. It also appends to ListeDeviceTelegramme, ListeParaInDatenanzeige and
        /// LiveParameters without clearing them first, so entries from earlier calls stay in those
        /// lists. It sets LiveParaStarted to false once per page read.
        /// </summary>
        void SeitenFuellen(int geraeteIndex)
        {
            // Any exception ends the whole run, including an index that ElementAt rejects, such as
            // PositionAufSeite 0 giving index -1 on the first row. Because dAOPages is assigned
            // only at the end, the device keeps its previous pages. The shared telegram lists may
            // already hold entries from the rows read before the failure.
            try
            {
                List<Seite> lSeiten = null;
                // The access level decides the query: Updater and above get GetSeitenZuGeraetExt,
                // lower levels get GetSeitenZuGeraet. Both receive the device's DP_ID and Visu_ID
                // and the constant 1, and both results are handled the same way below.
                if (mDataCentral.GetAccessLevel() >= (int)EnumAppAccessLevel.Updater)
                {
                    lSeiten = mDataCentral.diagnosticDB.GetSeitenZuGeraetExt(mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODevice.DP_ID, mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID, 1);
                }
                else
                {
                    lSeiten = mDataCentral.diagnosticDB.GetSeitenZuGeraet(mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODevice.DP_ID, mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID, 1);
                }


                // Pages are collected locally and published to the device only after the loop, so
                // a failure halfway through leaves the old page set in place rather than a partial
                // one.
                List<DAOPage> lDAOPages = new List<DAOPage>();
                //Pages
                foreach (Seite oSeite in lSeiten)
                {
                    // Each Seite becomes one DAOPage with its id, position and the localized text
                    // of its Uebersetzungs_ID as title.
                    DAOPage mDAOPage = new DAOPage()
                    {
                        id = oSeite.Seite_ID,
                        seitenTitel = mDataCentral.GetLocalizedString(oSeite.Uebersetzungs_ID),
                        position = oSeite.Position
                    };

                    // The telegram rows of the page are handled in the order this query returns
                    // them. The host-row lookups below index lDAODisplayValue by insertion order,
                    // so they depend on that order lining up with PositionAufSeite.
                    List<TelegrammInfo> lTelegrammInfo = mDataCentral.diagnosticDB.GetTelegrammInfoZuSeite(oSeite.Seite_ID);
                    List<DAODisplayValue> lDAODisplayValue = new List<DAODisplayValue>();
                    // actIndex, liste and liste2 hold the state of the current run of universal
                    // pie rows. They are declared per page, so a run never continues onto the next
                    // page. actIndex starts at 0 and is set whenever a run begins.
                    int actIndex = 0;

                    // Localized legend texts of the current pie run, one per pie telegram.
                    List<string> liste = new List<string>();
                    // Auswahlliste_IDs of the current pie run; its count decides how many series
                    // the pie diagram gets.
                    List<int> liste2 = new List<int>();

                    foreach (TelegrammInfo oTelegrammInfo in lTelegrammInfo)
                    {
                        // Every row starts with the localized b_KeineAngabe text as its value, the
                        // current time in DateTime ticks, no diagram data, selection index 0 and
                        // no button labels. The unit text is resolved with geraeteIndex.
                        DAODisplayValue mDAODisplayValue = new DAODisplayValue()
                        {
                            anzeigeTyp = oTelegrammInfo.Anzeigetyp_ID,
                            Einheit = mDataCentral.IdUnitToUnitText(oTelegrammInfo.Einheit_ID, geraeteIndex),
                            einheit_ID = oTelegrammInfo.Einheit_ID,
                            Beschriftung = mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID),
                            Uebersetzungs_ID = oTelegrammInfo.Uebersetzungs_ID,
                            Uebersetzungs_ID_lang = oTelegrammInfo.Uebersetzungs_ID_lang,
                            id = oTelegrammInfo.TelegrammInfo_ID,
                            positionAufSeite = oTelegrammInfo.PositionAufSeite,
                            timestamp = DateTime.Now.Ticks,
                            Wert = mDataCentral.GetLocalizedString("b_KeineAngabe"),
                            TelegrammBlock = oTelegrammInfo.Tel_ID,
                            TelVal = oTelegrammInfo.Tel_Val,
                            DiagrammData = null,
                            AuswahlListeSelectedIndex = 0,
                            AuswahlListeID = oTelegrammInfo.Auswahlliste_ID,
                            FehlerImageActive = false,
                            buttonAuswahlListe = null,

                            Formatierung = oTelegrammInfo.Formatierung
                        };

                        //ListeDeviceTelegramme
                        if (oTelegrammInfo.Tel_ID >= 0 && oTelegrammInfo.Tel_ID < 0x100)
                        {
                            // Only telegram ids from 0 through 255 are recorded here. An id that
                            // appears on several rows or pages is added once for each of them.
                            ListeDeviceTelegramme.Add(oTelegrammInfo.Tel_ID);
                        }

                        //add LiveParameter
                        if (oTelegrammInfo.Tel_Val == 10)
                        {
                            // A Tel_Val of 10 marks a live parameter. Its id goes into
                            // ListeParaInDatenanzeige, and a DAOLiveParameter showing "--" is
                            // added to LiveParameters, so this method adds one entry to each list
                            // per such row.
                            ListeParaInDatenanzeige.Add(oTelegrammInfo.Tel_ID);
                            DAOLiveParameter liveParameter = new DAOLiveParameter(oTelegrammInfo.Tel_ID, "--");
                            LiveParameters.Add(liveParameter);
                        }


                        // The row is added before the switch, so the diagram cases below can reach
                        // the current row itself in lDAODisplayValue; its index is
                        // lDAODisplayValue.Count - 1 at this point.
                        lDAODisplayValue.Add(mDAODisplayValue);
                        // Anzeigetyp_ID is cast to EnumDisplayTyp. A value with no matching case
                        // falls to default, and the row keeps only the base fields set above.
                        switch ((EnumDisplayTyp)oTelegrammInfo.Anzeigetyp_ID)
                        {
                            case EnumDisplayTyp.Button:
                                // For buttons, the selected index comes from GetSensorTyp using
                                // the row's Auswahlliste_ID and the current device. The label
                                // array is then chosen by the same Auswahlliste_ID.
                                mDAODisplayValue.AuswahlListeSelectedIndex = mDataCentral.GetSensorTyp(mDAODisplayValue.AuswahlListeID, mDataCentral.GetActualDevice());
                                // Lists 1 and 3 get two labels and list 2 gets four. Any other id
                                // gets two copies of the not-defined text, so a button row always
                                // ends up with at least two labels.
                                if (oTelegrammInfo.Auswahlliste_ID == 1)
                                {
                                    mDAODisplayValue.buttonAuswahlListe = new string[] { mDataCentral.GetLocalizedString("b_PTCSensor"), mDataCentral.GetLocalizedString("b_PTCplusSensor") };
                                }
                                else if (oTelegrammInfo.Auswahlliste_ID == 2)
                                {
                                    mDAODisplayValue.buttonAuswahlListe = new string[] { mDataCentral.GetLocalizedString("b_Sensortyp_PTC"), mDataCentral.GetLocalizedString("b_Sensortyp_AMS"), mDataCentral.GetLocalizedString("b_Sensortyp_AMS2"), mDataCentral.GetLocalizedString("b_Sensortyp_AMS_PTC") };
                                }
                                else if (oTelegrammInfo.Auswahlliste_ID == 3)
                                {
                                    mDAODisplayValue.buttonAuswahlListe = new string[] { mDataCentral.GetLocalizedString("b_VentilAuto"), mDataCentral.GetLocalizedString("b_VentilOffen") };
                                }
                                else
                                {
                                    mDAODisplayValue.buttonAuswahlListe = new string[] { mDataCentral.GetLocalizedString("b_SensorNameNotDefined"), mDataCentral.GetLocalizedString("b_SensorNameNotDefined") };
                                }
                                break;
                            case EnumDisplayTyp.PieDiagrammUniversell:
                            {
                                DiagrammData diagramData = new DiagrammData();
                                // A pie run starts when the row at PositionAufSeite - 1 is not a
                                // universal pie. If each row's PositionAufSeite equals its index
                                // in lDAODisplayValue, that row is the previous one. Example: pie
                                // rows at 4, 5 and 6 after a text row at 3 work like this. Row 4
                                // resets the run and sets actIndex to 4, and rows 5 and 6 join the
                                // run.
                                if (lDAODisplayValue.ElementAt(oTelegrammInfo.PositionAufSeite - 1).anzeigeTyp != (int)EnumDisplayTyp.PieDiagrammUniversell)
                                { // Reset List if neccessary
                                    liste = new List<string>();
                                    // The new run's host is the row at index PositionAufSeite,
                                    // which under that index rule is the current row.
                                    actIndex = oTelegrammInfo.PositionAufSeite;
                                    liste2.Clear();
                                }
                                // Each pie row adds its Auswahlliste_ID and the localized label of
                                // its DiagrammUniversell, so the legend grows by one entry per row
                                // of the run.
                                liste2.Add(oTelegrammInfo.Auswahlliste_ID);
                                DiagrammUniversell diag = mDataCentral.diagnosticDB.GetDiagrammUniversellObj(oTelegrammInfo.Auswahlliste_ID);
                                liste.Add(mDataCentral.GetLocalizedString(diag.Uebersetzungs_ID));

                                // A fresh DiagrammData with the whole legend so far is built on
                                // every pie row and replaces the host's previous one, so the last
                                // row of a run decides the final diagram. The layout is donut type
                                // 1 with "%" on the y axis.
                                diagramData = new DiagrammData { legendenText = liste.ToArray(),
                                    xAchseLabel = new String[] { "" }, xAchseText = "", yAchseText = "%", diagrammTyp = 1/*Donut*/ };

                                // Each row of the run gets one series, each seeded with the point
                                // ("1", 0). These branches cover runs of one to four rows; with
                                // more rows no werte array is assigned here.
                                if (liste2.Count == 1)
                                {
                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                            new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0)}
                                        };
                                    diagramData.werte = val;
                                }
                                if (liste2.Count == 2)
                                {
                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                        };
                                    diagramData.werte = val;
                                }
                                if (liste2.Count == 3)
                                {
                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                        };
                                    diagramData.werte = val;
                                }
                                if (liste2.Count == 4)
                                {
                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                        };
                                    diagramData.werte = val;
                                }

                                // The diagram is stored on the row at actIndex, the first row of
                                // the run, not on the current row. Example: in the run at 4, 5 and
                                // 6, after row 6 the row at index 4 holds a three-entry legend and
                                // three series.
                                DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(actIndex);
                                myDAODisplayValue.DiagrammData = diagramData;

                                break;
                            }

                            case EnumDisplayTyp.Diagramm1:
                                // Host lookup: if the row at PositionAufSeite - 1 is also
                                // Diagramm1, the diagram goes there; otherwise it goes to the row
                                // at PositionAufSeite. Only the single preceding row is tested,
                                // not the start of a longer run.
                                int myIndex = oTelegrammInfo.PositionAufSeite - 1;
                                if (lDAODisplayValue.ElementAt(myIndex).anzeigeTyp != (int)EnumDisplayTyp.Diagramm1)
                                {//-1 funktioniert nur bei Modul-aufbau //else nur bei check-out
                                    myIndex = oTelegrammInfo.PositionAufSeite;
                                }


                                // The diagram is built only once per host row. A later telegram
                                // that finds DiagrammData already set adds nothing, so the legend
                                // comes entirely from the first telegram's translation key.
                                if (lDAODisplayValue.ElementAt(myIndex).DiagrammData == null)
                                {
                                    //Diagram data
                                    String ld1 = mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID);
                                    // The other three legend keys come from the first key by
                                    // replacing every "_001" with "_002", "_003" and "_004". For a
                                    // key x_001 this gives x_002, x_003 and x_004. A key without
                                    // "_001" yields the same text four times.
                                    String ld2 = oTelegrammInfo.Uebersetzungs_ID.Replace("_001", "_002");
                                    ld2 = mDataCentral.GetLocalizedString(ld2);
                                    String ld3 = oTelegrammInfo.Uebersetzungs_ID.Replace("_001", "_003");
                                    ld3 = mDataCentral.GetLocalizedString(ld3);
                                    String ld4 = oTelegrammInfo.Uebersetzungs_ID.Replace("_001", "_004");
                                    ld4 = mDataCentral.GetLocalizedString(ld4);

                                    DiagrammData diagramData = new DiagrammData { legendenText = new String[] { ld1, ld2, ld3, ld4 },
                                        xAchseLabel = new String[] { "" }, xAchseText = "", yAchseText = "%", diagrammTyp = 1/*Donut*/ };

                                    // Four series, one per legend entry, each seeded with the
                                    // single point ("1", 0).
                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                    };
                                    diagramData.werte = val;

                                    DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(myIndex);
                                    myDAODisplayValue.DiagrammData = diagramData;
                                }
                                break;

                            case EnumDisplayTyp.Diagramm1_1:
                                // Same host lookup and build-once rule as Diagramm1, with two
                                // legend entries: the key itself and the key with "_001" replaced
                                // by "_004". This gives two seeded series.
                                int myIndex1_1 = oTelegrammInfo.PositionAufSeite - 1;
                                if (lDAODisplayValue.ElementAt(myIndex1_1).anzeigeTyp != (int)EnumDisplayTyp.Diagramm1_1)
                                {
                                    myIndex1_1 = oTelegrammInfo.PositionAufSeite;
                                }
                                if (lDAODisplayValue.ElementAt(myIndex1_1).DiagrammData == null)
                                {
                                    String ld1 = mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID);
                                    String ld2 = oTelegrammInfo.Uebersetzungs_ID.Replace("_001", "_004");
                                    ld2 = mDataCentral.GetLocalizedString(ld2);

                                    DiagrammData diagramData = new DiagrammData { legendenText = new String[] { ld1, ld2 },
                                        xAchseLabel = new String[] { "" }, xAchseText = "", yAchseText = "%", diagrammTyp = 1/*Donut*/ };

                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                    };
                                    diagramData.werte = val;

                                    DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(myIndex1_1);
                                    myDAODisplayValue.DiagrammData = diagramData;
                                }
                                break;

                            case EnumDisplayTyp.Diagramm1_2:
                                // Same pattern with three legend entries, but the key is rewritten
                                // on "_05": x_05 gives x_02 and x_03. Replace changes every
                                // occurrence, so a key containing "_05" twice changes in both
                                // places.
                                int myIndex1_2 = oTelegrammInfo.PositionAufSeite - 1;
                                if (lDAODisplayValue.ElementAt(myIndex1_2).anzeigeTyp != (int)EnumDisplayTyp.Diagramm1_2)
                                {
                                    myIndex1_2 = oTelegrammInfo.PositionAufSeite;
                                }
                                if (lDAODisplayValue.ElementAt(myIndex1_2).DiagrammData == null)
                                {
                                    String ld1 = mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID);
                                    String ld2 = oTelegrammInfo.Uebersetzungs_ID.Replace("_05", "_02");
                                    ld2 = mDataCentral.GetLocalizedString(ld2);
                                    String ld3 = oTelegrammInfo.Uebersetzungs_ID.Replace("_05", "_03");
                                    ld3 = mDataCentral.GetLocalizedString(ld3);

                                    DiagrammData diagramData = new DiagrammData { legendenText = new String[] { ld1, ld2, ld3 },
                                        xAchseLabel = new String[] { "" }, xAchseText = "", yAchseText = "%", diagrammTyp = 1/*Donut*/ };

                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                    };
                                    diagramData.werte = val;

                                    DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(myIndex1_2);
                                    myDAODisplayValue.DiagrammData = diagramData;
                                }
                                break;

                            case EnumDisplayTyp.Diagramm4:
                                // Same host lookup and build-once rule, with three legend entries
                                // derived from "_001" as "_002" and "_003", and three seeded
                                // series.
                                int myIndex2 = oTelegrammInfo.PositionAufSeite - 1;
                                if (lDAODisplayValue.ElementAt(myIndex2).anzeigeTyp != (int)EnumDisplayTyp.Diagramm4)
                                {
                                    myIndex2 = oTelegrammInfo.PositionAufSeite;
                                }
                                if (lDAODisplayValue.ElementAt(myIndex2).DiagrammData == null)
                                {
                                    //Diagram data
                                    String ld1 = mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID);
                                    String ld2 = oTelegrammInfo.Uebersetzungs_ID.Replace("_001", "_002");
                                    ld2 = mDataCentral.GetLocalizedString(ld2);
                                    String ld3 = oTelegrammInfo.Uebersetzungs_ID.Replace("_001", "_003");
                                    ld3 = mDataCentral.GetLocalizedString(ld3);

                                    DiagrammData diagramData = new DiagrammData { legendenText = new String[] { ld1, ld2, ld3 },
                                        xAchseLabel = new String[] { "" }, xAchseText = "", yAchseText = "%", diagrammTyp = 1/*Donut*/ };

                                    ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("1", 0) }
                                    };
                                    diagramData.werte = val;

                                    DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(myIndex2);
                                    myDAODisplayValue.DiagrammData = diagramData;
                                }
                                break;

                            case EnumDisplayTyp.ColumnDiagrammUniversell:

                                // Universal column diagrams read their DiagrammUniversell by
                                // Auswahlliste_ID, and its AnzahlBalken picks the layout. A value
                                // of 1 to 7 builds a diagram that gains one series per telegram.
                                // Any other value builds a single histogram series.
                                DiagrammUniversell diagUni = mDataCentral.diagnosticDB.GetDiagrammUniversellObj(oTelegrammInfo.Auswahlliste_ID);

                                if (diagUni.AnzahlBalken < 8 && diagUni.AnzahlBalken > 0)
                                {
                                    int myIndex2_1 = oTelegrammInfo.PositionAufSeite - 1;
                                    if (lDAODisplayValue.ElementAt(myIndex2_1).anzeigeTyp != (int)EnumDisplayTyp.ColumnDiagrammUniversell)
                                    {
                                        myIndex2_1 = oTelegrammInfo.PositionAufSeite;
                                    }
                                    // count1 is the number of series after this telegram: 1 if the
                                    // host row has no diagram yet, otherwise the existing series
                                    // count plus one. Example: the third telegram aimed at the
                                    // same host finds two series and sets count1 = 3.
                                    int count1 = 0;
                                    if (lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData == null)
                                    {
                                        count1 = 1;
                                    }
                                    else
                                    {
                                        count1 = lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.werte.Length + 1;
                                    }

                                    // The diagram is rebuilt from scratch on each telegram.
                                    // Earlier series are recreated with only their seed point, and
                                    // their legend entries are copied from the old DiagrammData by
                                    // index, with the current telegram's label last.
                                    DiagrammData diagramData = new DiagrammData();

                                    ObservableCollectionUpdate<DiagrammValues>[] val = null;

                                    // The cases cover one to six series. Case 1 sets the legend on
                                    // the object created above, while the other cases replace that
                                    // object with a new DiagrammData holding only the legend.
                                    switch (count1)
                                    {
                                        case 1:
                                            val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) }
                                    };
                                            diagramData.legendenText = new String[] { mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) };
                                            break;

                                        case 2:
                                            val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) }
                                    };
                                            diagramData = new DiagrammData
                                            {
                                                legendenText = new String[] { mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[0]), mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) }
                                            };

                                            break;

                                        case 3:
                                            val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) }
                                    };
                                            diagramData = new DiagrammData
                                            {
                                                legendenText = new String[] { mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[0]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[1]), mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) }
                                            };

                                            break;

                                        case 4:
                                            val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) }
                                    };
                                            diagramData = new DiagrammData
                                            {
                                                legendenText = new String[] { mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[0]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[1]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[2]), mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) }
                                            };

                                            break;

                                        case 5:
                                            val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) }
                                    };
                                            diagramData = new DiagrammData
                                            {
                                                legendenText = new String[] { mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[0]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[1]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[2]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[3]), mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) }
                                            };

                                            break;

                                        case 6:
                                            val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) },
                                        new ObservableCollectionUpdate<DiagrammValues>{
                                                new DiagrammValues("-6", 0) }
                                    };
                                            diagramData = new DiagrammData
                                            {
                                                legendenText = new String[] { mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[0]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[1]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[2]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[3]), mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData.legendenText[4]), mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) }
                                            };

                                            break;

                                        // For a count outside one to six, val stays null and the
                                        // DiagrammData from above carries no legend.
                                        default:
                                            break;
                                    }

                                    // Axis texts and type are set after the switch, so they apply
                                    // to whichever DiagrammData the case produced. The x axis gets
                                    // the localized legende_diagramm2 text and the y axis stays
                                    // empty.
                                    diagramData.xAchseLabel = new String[] { "" };
                                    diagramData.xAchseText = mDataCentral.GetLocalizedString("legende_diagramm2");
                                    diagramData.yAchseText = "";
                                    diagramData.diagrammTyp = 1;
                                    diagramData.werte = val;
                                    // The rebuilt diagram replaces the host row's DiagrammData,
                                    // which is why the old legend entries had to be read first.
                                    DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(myIndex2_1);
                                    myDAODisplayValue.DiagrammData = diagramData;

                                    //add count1 values
                                    for (int j = 0; j < count1; j++)
                                    {
                                        // After the "-6" seed, each series gets the x labels "-5"
                                        // to "-1". Every series then has six points labelled -6
                                        // through -1, all with value 0.
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-5", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-4", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-3", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-2", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-1", 0));
                                    }
                                }
                                else
                                {
                                    //fill bars
                                    String[] barNames = new String[] { "<1", "<5" };
                                    // Histogram layout: barnr picks the first bar's label. It is
                                    // "<5" for AnzahlBalken 8, and "<1" for 9 or any other value
                                    // outside 1 to 7, because barnr starts at 0.
                                    int barnr = 0;

                                    if (diagUni.AnzahlBalken == 8)
                                    {
                                        barnr = 1;
                                    }
                                    else if (diagUni.AnzahlBalken == 9)
                                    {
                                        barnr = 0;
                                    }

                                    // Same host lookup as in the column case above. The histogram
                                    // is built only if the host row has no diagram yet, so later
                                    // telegrams for that host change nothing.
                                    int myIndex2_1 = oTelegrammInfo.PositionAufSeite - 1;
                                    if (lDAODisplayValue.ElementAt(myIndex2_1).anzeigeTyp != (int)EnumDisplayTyp.ColumnDiagrammUniversell)
                                    {
                                        myIndex2_1 = oTelegrammInfo.PositionAufSeite;
                                    }

                                    if (lDAODisplayValue.ElementAt(myIndex2_1).DiagrammData == null)
                                    {
                                        // The legend and x-axis title both come from the
                                        // DiagrammUniversell label. The x-axis title is followed
                                        // by the localized minute unit in brackets, and the y axis
                                        // shows "%".
                                        DiagrammData diagramData1 = new DiagrammData
                                        {
                                            legendenText = new String[] { mDataCentral.GetLocalizedString(diagUni.Uebersetzungs_ID) },
                                            xAchseLabel = new String[] { "" },
                                            xAchseText = (mDataCentral.GetLocalizedString(diagUni.Uebersetzungs_ID) + " [" + mDataCentral.GetLocalizedString("e_Minute") + "]"),
                                            yAchseText = "%",
                                            diagrammTyp = 1
                                        };

                                        ObservableCollectionUpdate<DiagrammValues>[] val = new ObservableCollectionUpdate<DiagrammValues>[] {
                                            new ObservableCollectionUpdate<DiagrammValues>
                                            {
                                                new DiagrammValues(barNames[barnr], 0) }
                                        };

                                        DAODisplayValue myDAODisplayValue = lDAODisplayValue.ElementAt(myIndex2_1);
                                        diagramData1.werte = val;
                                        myDAODisplayValue.DiagrammData = diagramData1;

                                        // With 9 bars, a "1-5" bar follows "<1". Counting the
                                        // seven bars added next, AnzahlBalken 8 gives <5 plus
                                        // seven bars (eight in all), and 9 gives <1, 1-5 plus
                                        // seven (nine in all).
                                        if (diagUni.AnzahlBalken == 9)
                                        {
                                            myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("1-5", 0));
                                        }

                                        // These seven ranges are the same for every histogram and
                                        // are added in ascending order after the first one or two
                                        // bars, each with value 0.
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("5-9", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("10-19", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("20-29", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("30-59", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("60-119", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("120-300", 0));
                                        myDAODisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("> 300", 0));
                                    }

                                }
                                break;

                            case EnumDisplayTyp.Diagramm2:
                            case EnumDisplayTyp.Diagramm5:
                            case EnumDisplayTyp.Diagramm6:
                            {
                                // These three types share one host and gain one series per
                                // telegram, the same way as the column case with 1 to 7 bars.
                                int myIndex3 = oTelegrammInfo.PositionAufSeite - 1;
                                int vorTyp = lDAODisplayValue.ElementAt(myIndex3).anzeigeTyp;
                                // The previous row is accepted as host only if its raw anzeigeTyp
                                // is 10, 63 or 79. Any other type moves the diagram to the row at
                                // PositionAufSeite.
                                if (vorTyp != 10 && vorTyp != 63 && vorTyp != 79)
                                {
                                    myIndex3 = oTelegrammInfo.PositionAufSeite;
                                }
                                int count3 = 0;
                                if (lDAODisplayValue.ElementAt(myIndex3).DiagrammData == null)
                                {
                                    count3 = 1;
                                }
                                else
                                {
                                    // count3 is the series count after this telegram. Example: a
                                    // host with two series gives count3 = 3. That produces three
                                    // "-6"-seeded series and a legend of the two old entries plus
                                    // this telegram's label.
                                    count3 = lDAODisplayValue.ElementAt(myIndex3).DiagrammData.werte.Length + 1;
                                }

                                DiagrammData lineData = new DiagrammData();
                                ObservableCollectionUpdate<DiagrammValues>[] lineVal = null;

                                // Series and legend are built only for one to six series; above
                                // that, lineVal stays null and no legend is set.
                                if (count3 >= 1 && count3 <= 6)
                                {
                                    lineVal = new ObservableCollectionUpdate<DiagrammValues>[count3];
                                    String[] lineLegenden = new String[count3];
                                    for (int k = 0; k < count3; k++)
                                    {
                                        lineVal[k] = new ObservableCollectionUpdate<DiagrammValues> { new DiagrammValues("-6", 0) };
                                        if (k < count3 - 1)
                                        {
                                            // Earlier legend entries come from the host's existing
                                            // DiagrammData. That data exists whenever k < count3 -
                                            // 1 occurs, because count3 is above 1 only when the
                                            // data was found.
                                            lineLegenden[k] = mDataCentral.GetLocalizedString(lDAODisplayValue.ElementAt(myIndex3).DiagrammData.legendenText[k]);
                                        }
                                        else
                                        {
                                            lineLegenden[k] = mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID);
                                        }
                                    }
                                    lineData.legendenText = lineLegenden;
                                }

                                lineData.xAchseLabel = new String[] { "" };
                                lineData.xAchseText = mDataCentral.GetLocalizedString("legende_diagramm2");
                                // The y axis shows the unit text when Einheit_ID is greater than
                                // 0, resolved with GetActualDevice() rather than geraeteIndex. A
                                // value of 0 or below leaves the y axis empty.
                                if (oTelegrammInfo.Einheit_ID > 0)
                                {
                                    lineData.yAchseText = mDataCentral.IdUnitToUnitText(oTelegrammInfo.Einheit_ID, mDataCentral.GetActualDevice());
                                }
                                else
                                {
                                    lineData.yAchseText = "";
                                }
                                lineData.diagrammTyp = 1;
                                lineData.werte = lineVal;
                                DAODisplayValue lineDisplayValue = lDAODisplayValue.ElementAt(myIndex3);
                                lineDisplayValue.DiagrammData = lineData;

                                //add count3 values
                                for (int j = 0; j < count3; j++)
                                {
                                    // As in the column case, each series ends with six points
                                    // labelled -6 through -1, all with value 0.
                                    lineDisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-5", 0));
                                    lineDisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-4", 0));
                                    lineDisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-3", 0));
                                    lineDisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-2", 0));
                                    lineDisplayValue.DiagrammData.werte.ElementAt(j).Add(new DiagrammValues("-1", 0));
                                }
                                break;
                            }

                            case EnumDisplayTyp.Diagramm3:
                            case EnumDisplayTyp.Diagramm3_1min:
                            {
                                //fill bars
                                String[] barNames = new String[] { "<1", "<5" };
                                int barnr = 0;

                                // Diagramm3 starts its bars at "<5". Diagramm3_1min starts at "<1"
                                // and adds a "1-5" bar, so the two types get eight and nine bars.
                                if (oTelegrammInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.Diagramm3)
                                {
                                    barnr = 1;
                                }
                                else if (oTelegrammInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.Diagramm3_1min)
                                {
                                    barnr = 0;
                                }

                                int myIndex4 = oTelegrammInfo.PositionAufSeite - 1;
                                // Either of the two types counts as host. A Diagramm3 and a
                                // Diagramm3_1min telegram on neighbouring rows therefore share one
                                // diagram, and the first to reach the host decides its bars.
                                if (lDAODisplayValue.ElementAt(myIndex4).anzeigeTyp != (int)EnumDisplayTyp.Diagramm3 && lDAODisplayValue.ElementAt(myIndex4).anzeigeTyp != (int)EnumDisplayTyp.Diagramm3_1min)
                                {
                                    myIndex4 = oTelegrammInfo.PositionAufSeite;
                                }

                                // Built only once per host. The legend and x-axis title come from
                                // this telegram's own translation key, with the localized minute
                                // unit appended to the title in brackets.
                                if (lDAODisplayValue.ElementAt(myIndex4).DiagrammData == null)
                                {
                                    DiagrammData barData = new DiagrammData
                                    {
                                        legendenText = new String[] { mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) },
                                        xAchseLabel = new String[] { "" },
                                        xAchseText = (mDataCentral.GetLocalizedString(oTelegrammInfo.Uebersetzungs_ID) + " [" + mDataCentral.GetLocalizedString("e_Minute") + "]"),
                                        yAchseText = "%",
                                        diagrammTyp = 1
                                    };

                                    barData.werte = new ObservableCollectionUpdate<DiagrammValues>[] {
                                        new ObservableCollectionUpdate<DiagrammValues>
                                        {
                                            new DiagrammValues(barNames[barnr], 0) }
                                    };

                                    DAODisplayValue barDisplayValue = lDAODisplayValue.ElementAt(myIndex4);
                                    barDisplayValue.DiagrammData = barData;

                                    if (oTelegrammInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.Diagramm3_1min)
                                    {
                                        barDisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues("1-5", 0));
                                    }

                                    // The seven shared ranges follow in ascending order after the
                                    // first one or two bars.
                                    foreach (String barName in new String[] { "5-9", "10-19", "20-29", "30-59", "60-119", "120-300", "> 300" })
                                    {
                                        barDisplayValue.DiagrammData.werte.ElementAt(0).Add(new DiagrammValues(barName, 0));
                                    }
                                }
                                break;
                            }

                            // Other display types need no button or diagram setup, so their rows
                            // keep only the base fields.
                            default:

                                break;
                        }
                    }


                    // The page receives its rows in insertion order, the same order the host
                    // indexes above refer to.
                    mDAOPage.werte = new System.Collections.ObjectModel.ObservableCollection<DAODisplayValue>(lDAODisplayValue);
                    lDAOPages.Add(mDAOPage);
                    // LiveParaStarted is reset after each page, so it ends up false whenever at
                    // least one page was read.
                    LiveParaStarted = false;
                }
                // Only here is the device's page set replaced, with GetDAOGeraetSimpleAtIndex
                // called again for the same geraeteIndex used in the queries at the top.
                mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages = new System.Collections.ObjectModel.ObservableCollection<DAOPage>(lDAOPages);


            }
            catch (Exception ex)
            {
                // Errors are logged under TAG plus ".SeitenFuellen" and not rethrown. The method
                // returns normally, and callers cannot tell from it whether the pages were
                // rebuilt.
                INTError.ErrEintrag(TAG + @".SeitenFuellen", ex);
            }
        }

    }
}
