/*
 * Takes one newly received telegram block number for one device and copies the matching raw
 * diagnostic register values into the display values on that device's pages. For each page it
 * walks the display values in list order and picks a branch by `anzeigeTyp`. Each branch either
 * fills chart points in `DiagrammData` or sets `Wert`, and stamps `timestamp` with the current
 * ticks when it writes. The per-page counters `DiagrammSensor`, `DiagrammMulti` and
 * `UniversellIndex` choose which series or point a display value fills, so the order of display
 * values on a page decides where data lands. Error entries, generic values and LED values are
 * handed on to `HandleFehlerTelegramm`, `HandleDisplayValue` and `HandleCollectLEDValues`, and any
 * exception is logged and ends the pass.
 */
using System;
using System.Linq;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.DAO;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// `geraeteIndex` selects the device both for its page list and for its raw register data,
        /// and `telegrammBlock` is the register index that just changed. Most chart branches treat
        /// a display value as covering a run of consecutive blocks that starts at its own
        /// `TelegrammBlock`. The offset `telegrammBlock - displayValue.TelegrammBlock` then decides
        /// whether the value reacts to this block and which series or point it writes.
        /// </summary>
        void HandleTelegramBlock(int geraeteIndex, int telegrammBlock)
        {

            // A single try wraps the whole pass. An exception from any display value, for example
            // an `ElementAt` index outside a chart's series or points, skips every remaining
            // display value and page for this block.
            try
            {

                foreach (DAOPage page in mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages)
                {
                    // Counts the sensor-style chart values seen so far on this page and is used as
                    // the point index inside each series, so the n-th such value on a page writes
                    // point n. Every page starts again at 0.
                    int DiagrammSensor = 0;
                    // Counts 6-bar universal values and the Brenner-2, Lambda and string chart
                    // values on this page. It selects the series in the shared target chart they
                    // write into.
                    int DiagrammMulti = 0;
                    // Selects the series for the 8-bar and 9-bar universal layouts and for the
                    // raw-data row charts. It is set back to 0 after every `DIAGRAM_UNIVERSELL2`
                    // value, so only the raw-data row branches see it grow across a page.
                    int UniversellIndex = 0;
                    
                    foreach (DAODisplayValue displayValue in page.werte)
                    {
                        // This check and the next are standalone ifs, not part of the else-if
                        // chain that starts with `DIAGRAMM_SUMME`. A `DIAGRAMM` or
                        // `DIAGRAM_LEISTUNG_SINGLE` value therefore also reaches the final generic
                        // branch, and runs through `HandleDisplayValue` when the block equals its
                        // own `TelegrammBlock`.
                        if (displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAMM)
                        {
                            // Offsets 0 to 3 map to series 0 to 3, one series per block. Example:
                            // `TelegrammBlock` 40 and block 42 write series 2, point
                            // `DiagrammSensor`.
                            if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 3))
                            {
                                displayValue.DiagrammData.werte.ElementAt(telegrammBlock-displayValue.TelegrammBlock).ElementAt(DiagrammSensor).Y = ((mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue()) / 6f);
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }
                            // The counter advances even when this block is out of range, so each
                            // value keeps the same point index whichever block arrived.
                            DiagrammSensor++;
                        }

                        // Only offsets 0 and 3 are used here. The first block's raw `GetValue`
                        // goes to series 0 and the fourth block's `GetValueOrZero` goes to series
                        // 1; offsets 1 and 2 change nothing.
                        if (displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAM_LEISTUNG_SINGLE)
                        {
                            if ((telegrammBlock - displayValue.TelegrammBlock == 0))
                            {
                                displayValue.DiagrammData.werte.ElementAt(0).ElementAt(DiagrammSensor).Y = ((mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue()));
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }
                            if ((telegrammBlock - displayValue.TelegrammBlock == 3))
                            {
                                displayValue.DiagrammData.werte.ElementAt(1).ElementAt(DiagrammSensor).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValueOrZero();
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }
                            DiagrammSensor++;                        
                        }

                        // Summary chart with one point (index 0) per series. Series 0 holds a
                        // combined value, while series 1 and 2 hold the second and third blocks.
                        if (displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAMM_SUMME)
                        {
                            if ((telegrammBlock - displayValue.TelegrammBlock == 0))
                            {
                                // At offset 0 it reads the three following registers as they are
                                // currently stored and writes r0 + r3 - r1 - r2. Example: r0=10,
                                // r1=2, r2=3, r3=5 gives 10 + 5 - 2 - 3 = 10.
                                displayValue.DiagrammData.werte.ElementAt(telegrammBlock - displayValue.TelegrammBlock).ElementAt(0).Y = (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValueOrZero()
                                                                                                                                            + mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock + 3).GetValueOrZero()
                                                                                                                                            - mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock + 1).GetValueOrZero()
                                                                                                                                            - mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock + 2).GetValueOrZero());
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }

                            // Offsets 1 and 2 each write their own register into series 1 or 2.
                            // Offset 3 never writes a point of its own; it only enters through the
                            // sum at offset 0.
                            if ((telegrammBlock - displayValue.TelegrammBlock > 0) && (telegrammBlock - displayValue.TelegrammBlock < 3))
                            {
                                displayValue.DiagrammData.werte.ElementAt(telegrammBlock - displayValue.TelegrammBlock).ElementAt(0).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValueOrZero();
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }

                            DiagrammSensor++;
                        }
                        else if (displayValue.anzeigeTyp == EAnzeigeTyp.BRENNER_1_SENSOR_DIAGRAM)
                        {
                            // Three series for offsets 0 to 2, written with the unscaled
                            // `GetValue` at point `DiagrammSensor`.
                            if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 2))
                            {
                                displayValue.DiagrammData.werte.ElementAt(telegrammBlock - displayValue.TelegrammBlock).ElementAt(DiagrammSensor).Y = ((mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue()));
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }
                            DiagrammSensor++;
                        }
                        else if (displayValue.anzeigeTyp == EAnzeigeTyp.BRENNER_1_MULTI_SENSOR_DIAGRAM)
                        {
                            // With no `DiagrammData` the whole value is skipped, and
                            // `DiagrammSensor` is not advanced for it either.
                            if (displayValue.DiagrammData != null)
                            {
                                // `TelVal` 11 follows the `DIAGRAM_LEISTUNG_SINGLE` pattern
                                // (offset 0 goes to series 0, offset 3 to series 1), with both
                                // values divided by 6f.
                                if (displayValue.TelVal == 11)
                                {
                                    if ((telegrammBlock - displayValue.TelegrammBlock == 0))
                                    {
                                        displayValue.DiagrammData.werte.ElementAt(0).ElementAt(DiagrammSensor).Y = ((mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue())/6f);
                                        displayValue.timestamp = DateTime.Now.Ticks;
                                    }
                                    if ((telegrammBlock - displayValue.TelegrammBlock == 3))
                                    {
                                        displayValue.DiagrammData.werte.ElementAt(1).ElementAt(DiagrammSensor).Y = (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValueOrZero())/6f;
                                        displayValue.timestamp = DateTime.Now.Ticks;
                                    }
                                    DiagrammSensor++;
                                }
                                else if (displayValue.TelVal == 12)
                                {
                                    // `TelVal` 12 follows the `DIAGRAMM_SUMME` pattern, with every
                                    // written value divided by 6f.
                                    if ((telegrammBlock - displayValue.TelegrammBlock == 0))
                                    {
                                        // The whole combined sum is divided by 6f. Example: r0=10,
                                        // r1=2, r2=3, r3=5 gives 10 / 6 ≈ 1.67.
                                        displayValue.DiagrammData.werte.ElementAt(telegrammBlock - displayValue.TelegrammBlock).ElementAt(0).Y = (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValueOrZero()
                                                                                                                                            + mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock + 3).GetValueOrZero()
                                                                                                                                            - mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock + 1).GetValueOrZero()
                                                                                                                                            - mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock + 2).GetValueOrZero())/6f;
                                        displayValue.timestamp = DateTime.Now.Ticks;
                                    }

                                    if ((telegrammBlock - displayValue.TelegrammBlock > 0) && (telegrammBlock - displayValue.TelegrammBlock < 3))
                                    {
                                        displayValue.DiagrammData.werte.ElementAt(telegrammBlock - displayValue.TelegrammBlock).ElementAt(0).Y = (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValueOrZero()/6f);
                                        displayValue.timestamp = DateTime.Now.Ticks;
                                    }

                                    DiagrammSensor++;
                                }
                                else
                                {
                                    // Any other `TelVal` follows the plain `DIAGRAMM` pattern:
                                    // offsets 0 to 3 go to series 0 to 3, divided by 6f.
                                    if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 3))
                                    {
                                        displayValue.DiagrammData.werte.ElementAt(telegrammBlock - displayValue.TelegrammBlock).ElementAt(DiagrammSensor).Y = ((mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue()) / 6f);
                                        displayValue.timestamp = DateTime.Now.Ticks;
                                    }
                                    DiagrammSensor++;

                                }
                            
                            }
                        }
                        else if (displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAM_UNIVERSELL2)
                        {
                            // Chart settings are looked up by `AuswahlListeID`. `AnzahlBalken`
                            // selects the 6-, 8- or 9-bar layout; any other count writes nothing,
                            // and `DiagrammMulti` is not advanced.
                            DiagrammUniversell diagramm = mDataCentral.diagnosticDB.GetDiagrammUniversellObj(displayValue.AuswahlListeID);
                            // The factor is used only by the 6-bar layout. The 8- and 9-bar
                            // layouts store raw values and percentages instead.
                            double multiplikator = diagramm.Multiplikator / diagramm.Divisor;
                            if (diagramm.AnzahlBalken == 6)
                            {
                                // Three blocks (offsets 0 to 2) with two register halves each fill
                                // the six bars.
                                if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 2))
                                {
                                    // Writes go into the chart of a neighbouring display value,
                                    // not this one. That is the entry at list index
                                    // `positionAufSeite - 1` if it is also `DIAGRAM_UNIVERSELL2`,
                                    // otherwise the entry at index `positionAufSeite`.
                                    int zielIndex2 = displayValue.positionAufSeite - 1;
                                    if (page.werte.ElementAt(zielIndex2).anzeigeTyp != EAnzeigeTyp.DIAGRAM_UNIVERSELL2)
                                    {
                                        zielIndex2 = displayValue.positionAufSeite;
                                    }
                                    // The point index runs in reverse block order: offset 0 fills
                                    // points 4 and 5, offset 1 fills points 2 and 3, and offset 2
                                    // fills points 0 and 1. `GetValue1` goes to the odd point and
                                    // `GetValue2` to the even one, each scaled and then rounded.
                                    page.werte[zielIndex2].DiagrammData.werte.ElementAt(DiagrammMulti).ElementAt(2 * (displayValue.TelegrammBlock - telegrammBlock + 2) + 1).Y = Math.Round(multiplikator * mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1());
                                    page.werte[zielIndex2].DiagrammData.werte.ElementAt(DiagrammMulti).ElementAt(2 * (displayValue.TelegrammBlock - telegrammBlock + 2)).Y = Math.Round(multiplikator *  mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2());
                                    displayValue.timestamp = DateTime.Now.Ticks;
                                }

                                // Advances for every 6-bar value, so consecutive 6-bar values on a
                                // page fill consecutive series of the target chart.
                                DiagrammMulti++;
                            }
                            if (diagramm.AnzahlBalken == 8)
                            {
                                // Four blocks (offsets 0 to 3) with two register halves each give
                                // eight bars.
                                if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 3))
                                {
                                    double[] tmpArray = new double[8];

                                    displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock)).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1();
                                    displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock) + 1).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();

                                    double sum = 0.0;
                                    // All four blocks of the run are re-read from the stored raw
                                    // data, not only the block that just arrived. The percentages
                                    // therefore use the latest stored value of every block.
                                    for (int i = 0; i < 4; i++)
                                    {
                                        tmpArray[2 * i] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock + i).GetValue1();
                                        tmpArray[2 * i + 1]= mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock + i).GetValue2();
                                    }

                                    for (int i = 0; i < 8; i++)
                                    {
                                        sum += tmpArray[i];
                                    }

                                    for (int i = 0; i < 8; i++)
                                    {
                                        // Each bar becomes its share of the total, rounded to a
                                        // whole percent. Example: values 1, 1, 2, 0, 0, 0, 0, 0
                                        // give a sum of 4 and bars of 25, 25, 50, 0, 0, 0, 0, 0.
                                        displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(i).Y = Math.Round((tmpArray[i] / sum) * 100);
                                    }
                                    displayValue.timestamp = DateTime.Now.Ticks;
                                }
                                UniversellIndex++;
                            }

                            UniversellIndex = 0;

                            if (diagramm.AnzahlBalken == 9)
                            {
                                // Five blocks (offsets 0 to 4) fill nine bars. The first block
                                // supplies only `GetValue2` to point 0, and each later block k
                                // supplies `GetValue1` to point 2k-1 and `GetValue2` to point 2k.
                                // Example: offset 2 writes points 3 and 4, and offset 4 writes
                                // points 7 and 8.
                                if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 4))
                                {
                                    double[] tmpArray = new double[9];

                                    if ((telegrammBlock - displayValue.TelegrammBlock == 0))
                                    {
                                        displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock)).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();
                                        tmpArray[0] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock).GetValue2();
                                    }
                                    else if ((telegrammBlock - displayValue.TelegrammBlock > 0))
                                    {
                                        displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock) - 1).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1();
                                        displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock)).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();
                                    }

                                    double sum = 0.0;
                                    // Only the last block of the run (offset 4) turns the nine
                                    // stored chart points into percentages and updates
                                    // `timestamp`. Until then the points hold raw register values.
                                    if (telegrammBlock - displayValue.TelegrammBlock == 4)
                                    {
                                        for (int i = 0; i < 9; i++)
                                        {
                                            // The values come back from the chart points
                                            // themselves, so each bar uses the value most recently
                                            // written for it.
                                            tmpArray[i] = displayValue.DiagrammData.werte[UniversellIndex][i].Y;
                                        }

                                        for (int i = 0; i < 9; i++)
                                        {
                                            sum += tmpArray[i];
                                        }

                                        for (int i = 0; i < 9; i++)
                                        {
                                            displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(i).Y = Math.Round((tmpArray[i] / sum) * 100);
                                        }
                                        displayValue.timestamp = DateTime.Now.Ticks;
                                    }

                                }
                                UniversellIndex++;
                            }

                            UniversellIndex = 0;

                        }
                        else if (displayValue.anzeigeTyp == EAnzeigeTyp.BRENNER_2_MULTI_SENSOR_DIAGRAM || displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAM_UNIVERSELL2_MIT_STRING || displayValue.anzeigeTyp == EAnzeigeTyp.LAMBDA_DIAGRAM)
                        {
                            // Scale factor by type: 4 for `BRENNER_2_MULTI_SENSOR_DIAGRAM`, 0.25
                            // for `LAMBDA_DIAGRAM`, and 1 for `DIAGRAM_UNIVERSELL2_MIT_STRING`.
                            double multiplikator = 1;
                            if(displayValue.anzeigeTyp == EAnzeigeTyp.BRENNER_2_MULTI_SENSOR_DIAGRAM)
                            {
                                multiplikator = 4;
                            }
                            if (displayValue.anzeigeTyp == EAnzeigeTyp.LAMBDA_DIAGRAM)
                            {
                                multiplikator = 0.25;
                            }

                            if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 2))
                            {
                                // Same neighbour rule as the 6-bar universal layout. Here any of
                                // the three types counts as a matching previous entry.
                                int zielIndex2 = displayValue.positionAufSeite - 1;
                                if((page.werte.ElementAt(zielIndex2).anzeigeTyp != EAnzeigeTyp.BRENNER_2_MULTI_SENSOR_DIAGRAM) && (page.werte.ElementAt(zielIndex2).anzeigeTyp != EAnzeigeTyp.DIAGRAM_UNIVERSELL2_MIT_STRING) && (page.werte.ElementAt(zielIndex2).anzeigeTyp != EAnzeigeTyp.LAMBDA_DIAGRAM))
                                {
                                    zielIndex2 = displayValue.positionAufSeite;
                                }
                                // Same reversed layout as the 6-bar universal chart: offset 0
                                // fills points 4 and 5, and offset 2 fills points 0 and 1, each
                                // scaled by the factor and rounded.
                                page.werte[zielIndex2].DiagrammData.werte.ElementAt(DiagrammMulti).ElementAt(2 * (displayValue.TelegrammBlock - telegrammBlock + 2) + 1).Y = Math.Round(multiplikator * mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1());
                                page.werte[zielIndex2].DiagrammData.werte.ElementAt(DiagrammMulti).ElementAt(2 * (displayValue.TelegrammBlock - telegrammBlock + 2)).Y = Math.Round(multiplikator * mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2());
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }

                            // Shares its counter with the 6-bar universal values, so series
                            // numbering runs across both kinds in page order.
                            DiagrammMulti++;
                        }
                        else if (displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAMM_ROHDATEN_ZEILE)
                        {
                            // Works like the 8-bar universal layout, except that the series index
                            // grows with each raw-data row on the page, so each row value writes
                            // its own series.
                            if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 3))
                            {
                                double[] diagrammDataCache = new double[8];

                                displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock)).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1();
                                displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock) + 1).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();

                                double sum = 0;
                                for (int i = 0; i < 4; i++)
                                {
                                    diagrammDataCache[2 * i] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock + i).GetValue1();
                                    diagrammDataCache[2 * i + 1] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock + i).GetValue2();
                                }

                                for (int i = 0; i < 8; i++)
                                {
                                    sum += diagrammDataCache[i];
                                }

                                for (int i = 0; i < 8; i++)
                                {
                                    displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(i).Y = Math.Round((diagrammDataCache[i]/ sum) * 100);
                                }
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }
                            UniversellIndex++;
                        }
                        else if (displayValue.anzeigeTyp == EAnzeigeTyp.DIAGRAMM_ROHDATEN_ZEILE_NUL_BASIS)
                        {
                            // Reacts to offsets 0 to 3 but reads five blocks. Point 0 is
                            // `GetValue2` of the first block, and points 1 to 8 come from the next
                            // four blocks. Example: `TelegrammBlock` 40 takes point 0 from r40 and
                            // points 7 and 8 from r44; an update to block 44 alone does not
                            // trigger a recompute here.
                            if ((telegrammBlock - displayValue.TelegrammBlock >= 0) && (telegrammBlock - displayValue.TelegrammBlock <= 3))
                            {
                                
                                double[] diagrammDataCache = new double[9];

                                displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock)).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1();
                                displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(2 * (telegrammBlock - displayValue.TelegrammBlock) + 1).Y = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();

                                double sum = 0;
                                diagrammDataCache[0] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock).GetValue2();
                                for (int i = 0; i < 4; i++)
                                {
                                    diagrammDataCache[2 * i + 1] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock + i + 1).GetValue1();
                                    diagrammDataCache[2 * i + 2] = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(displayValue.TelegrammBlock + i + 1).GetValue2();
                                }

                                for (int i = 0; i < 9; i++)
                                {
                                    sum += diagrammDataCache[i];
                                }

                                for (int i = 0; i < 9; i++)
                                {
                                    displayValue.DiagrammData.werte.ElementAt(UniversellIndex).ElementAt(i).Y = Math.Round((diagrammDataCache[i] / sum) * 100);
                                }
                                displayValue.timestamp = DateTime.Now.Ticks;
                            }
                            UniversellIndex++;
                        }
                        else if ((displayValue.anzeigeTyp == EAnzeigeTyp.TELEGRAMM_MIT_PARAMETER_LINK)
                            || (displayValue.anzeigeTyp == EAnzeigeTyp.FEHLER))
                        {
                            // Error-type values react to any block from 80 to 119, whatever their
                            // own `TelegrammBlock`. `timestamp` is set before the handling starts.
                            if ((telegrammBlock >= 80) && (telegrammBlock <= 119))
                            {
                                // The telegram description comes from the diagnostic database by
                                // the display value's id and is passed on together with the block.
                                TelegrammInfo tmpInfo = mDataCentral.diagnosticDB.GetTelegrammInfoZuID(displayValue.id);
                                displayValue.timestamp = DateTime.Now.Ticks;

                                HandleFehlerTelegramm(geraeteIndex, tmpInfo, displayValue, telegrammBlock);
                            }
                        }
                        else if (displayValue.anzeigeTyp != EAnzeigeTyp.THEORETISCHE_SOLLWERTE)
                        {
                            // The three operating-time kinds are recomputed from the value's own
                            // `TelegrammBlock` on every incoming block. They do not update
                            // `timestamp`.
                            if (displayValue.anzeigeTyp == EAnzeigeTyp.BETRIEBS_LAUFZEIT_STUNDEN)
                            {
                                displayValue.Wert = mDataCentral.GetOperatingTime(geraeteIndex, displayValue.TelegrammBlock);
                            }
                            else if (displayValue.anzeigeTyp == EAnzeigeTyp.BETRIEBS_LAUFZEIT_NORMAL_BETRIEB)
                            {
                                displayValue.Wert = mDataCentral.GetNormalOperatingTime(geraeteIndex, displayValue.TelegrammBlock);
                            }
                            else if (displayValue.anzeigeTyp == EAnzeigeTyp.BETRIEBS_LAUFZEIT_PROZENT)
                            {
                                displayValue.Wert = mDataCentral.GetOperatingTimePercentageRate(geraeteIndex, displayValue.TelegrammBlock);
                            }
                            else if (displayValue.anzeigeTyp == EAnzeigeTyp.BETRIEBS_LAUFZEIT_FORMATIERT)
                            {
                                // Recomputed only when block 12 or 18 arrives, the two registers
                                // it reads. It reads them from the active raw data rather than
                                // from the device at `geraeteIndex`.
                                if ((telegrammBlock == 18) || (telegrammBlock == 12))
                                {
                                    long totalerBetriebMinuten = mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(12).GetValue1();
                                    long totalerBetriebStunden = mDataCentral.daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(18).GetValue1();

                                    // If either register holds `long.MaxValue`, `Wert` keeps its
                                    // previous text.
                                    if ((totalerBetriebMinuten != long.MaxValue) && (totalerBetriebStunden != long.MaxValue))
                                    {
                                        // Register 12 is divided by 60 with integer division and
                                        // padded to two digits. Example: 150 gives 2, so "02", and
                                        // with register 18 at 1234 the text is "1234:02".
                                        string reststunden = System.String.Format(("{0:00}"), (int)(totalerBetriebMinuten / 60));
                                        displayValue.Wert = totalerBetriebStunden.ToString() + ":" + reststunden;
                                    }
                                }
                            }
                            else if ((displayValue.anzeigeTyp != EAnzeigeTyp.TEXT_KONSTANT_STING)
                                && (displayValue.anzeigeTyp != EAnzeigeTyp.MAGNET_BILD)
                                && displayValue.TelegrammBlock == telegrammBlock)
                            {
                                // Generic values update only when the block equals their own
                                // `TelegrammBlock`. Constant text and image types are left alone.
                                TelegrammInfo tmpInfo = mDataCentral.diagnosticDB.GetTelegrammInfoZuID(displayValue.id);
                                
                                // Entries with `Tel_Val` 10 are skipped completely: neither
                                // `timestamp` nor `Wert` changes.
                                if (tmpInfo.Tel_Val != 10)
                                {
                                    displayValue.timestamp = DateTime.Now.Ticks;
                                    // The part id is resolved from the telegram id and value and
                                    // passed to `HandleDisplayValue`, whose result becomes `Wert`.
                                    // LED collection runs only after `Wert` is set.
                                    int id = mDataCentral.GetIDTelegrammPart(geraeteIndex, tmpInfo.Tel_ID, tmpInfo.Tel_Val);

                                    displayValue.Wert = HandleDisplayValue(geraeteIndex, tmpInfo, displayValue, id);
                                    HandleCollectLEDValues(geraeteIndex, tmpInfo, displayValue);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged under the class tag and method name and is not rethrown, so
                // the caller sees a normal return.
                INTError.ErrEintrag($"{TAG}.HandleTelegramBlock", e);
            }
        }
    }
}
