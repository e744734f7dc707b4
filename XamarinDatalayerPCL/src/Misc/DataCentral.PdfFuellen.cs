/*
 * Builds the content of one diagnostic PDF page for a device and a visualisation ID. It loads the
 * page's PdfInfo rows from diagnosticDB and turns each row into a DAOPdfValue with a label, a unit
 * text and a value string, then files it into a block list by its PDFBlock_ID. Most values are
 * decoded from a telegram part and formatted by a large switch over the display type. Some values
 * are instead copied as finished text from the display values already held on the device's pages
 * in daoFactory. Event memory, barometer, parameter and chart rows also receive extra data: lists
 * copied from that display model, or a parameter list built from the device's parameter registers.
 * Any exception is logged, and the blocks built up to that point are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class DataCentral
    {
        /// <summary>
        /// Each PdfInfo row yields exactly one DAOPdfValue. Rows are handled in the order
        /// GetPdfInfoZuSeite returns them, so that order is also the order of entries inside each
        /// block. dp_id does two jobs: it selects the device in daoFactory through
        /// GetDeviceIndexWithID, and it is passed to diagnosticDB. visuID is used only in the two
        /// diagnosticDB queries. Several steps read the current device (AktuellesGeraet,
        /// GetActualDevice, the active raw data) rather than the dp_id device, so the caller must
        /// have that device selected.
        /// </summary>
        public List<List<DAOPdfValue>> PdfFüllen(int dp_id, int visuID)
        {
            // The result is created outside the try so that blocks filled before an exception are
            // still returned. A page without rows gives an empty outer list.
            List<List<DAOPdfValue>> idsBlock = new();
            try
            {
                // Each row describes one value on the page: display type, telegram block and part,
                // unit id, translation id, position on the page and the target PDF block.
                List<PdfInfo> pdfInfoSeite = diagnosticDB.GetPdfInfoZuSeite(dp_id, visuID);

                List<DAOPdfValue> pdfValues = new();

                int j = 0; //Anzahl der Werte auf der Seite
                foreach (PdfInfo pInfo in pdfInfoSeite)
                {
                    // These are the defaults. The label is resolved from the row's translation id,
                    // and the unit text from its unit id for the current device. Wert starts as
                    // the localized "b_keineAngabe" text, but the assignment from wertString after
                    // the switch overwrites it for every row.
                    DAOPdfValue daoPdfValue = new DAOPdfValue
                    {
                        AnzeigeTyp = pInfo.Anzeigetyp_ID,
                        Einheit = IdUnitToUnitText(pInfo.Einheit_ID, GetActualDevice()),
                        Beschriftung = GetLocalizedString(pInfo.Uebersetzungs_ID),
                        Id = pInfo.PDFInfo_ID,
                        PositionAufSeite = pInfo.PositionAufSeite,
                        TelegrammBlock = pInfo.Tel_ID,
                        Wert = GetLocalizedString("b_keineAngabe"),

                    };
                    // Both values are the fallbacks. Cases that only break leave wertString empty,
                    // and that empty text becomes the entry's value. A wertInt still at 0 means
                    // the -1 check after the switch never fires on paths that read no telegram
                    // part.
                    String wertString = "";
                    int wertInt = 0;

                    // Tel_Val 10 skips telegram decoding. The value is taken as already formatted
                    // text from the display model of the dp_id device, matched by telegram block.
                    if (pInfo.Tel_Val == 10)
                    {
                        bool found = false;
                        // This is the position of the dp_id device inside daoFactory. The later
                        // ErrorData, barometer, parameter and chart sections repeat the same
                        // lookup.
                        int devind = GetDeviceIndexWithID(dp_id);
                        foreach (DAOPage page in daoFactory.GetDAOGeraetSimpleAtIndex(devind).dAOPages)
                        {
                            foreach (DAODisplayValue wert in page.werte)
                            {
                                // Every matching value is copied, but the search stops at the
                                // first one that is not "--". If all matches are "--", the last
                                // one seen is kept. If nothing matches, wertString stays empty.
                                if (wert.TelegrammBlock == pInfo.Tel_ID)
                                {
                                    daoPdfValue.Wert = wert.Wert;
                                    wertString = daoPdfValue.Wert;
                                    if (wertString != "--")
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }

                            // The break above only leaves the value loop, so this flag is what
                            // ends the page loop as well.
                            if (found)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the raw number is read from telegram part Tel_ID/Tel_Val of
                        // AktuellesGeraet, which is the current device and not the one looked up
                        // by dp_id. The switch then turns that number into text according to the
                        // row's display type.
                        wertInt = GetIDTelegrammPart(AktuellesGeraet, pInfo.Tel_ID, pInfo.Tel_Val);

                        long lw;

                        // Only the cases that assign wertString produce text. All the cases that
                        // just break leave it empty.
                        switch ((EnumDisplayTyp)pInfo.Anzeigetyp_ID)
                        {
                            case EnumDisplayTyp.eTraceback:
                                break;
                            case EnumDisplayTyp.eEreignisspeicher:
                            case EnumDisplayTyp.eCodenummer:
                            case EnumDisplayTyp.eCodenummer_hex:
                            case EnumDisplayTyp.eCodenummer_dez5:
                            case EnumDisplayTyp.eCodenummer_dez2:
                            case EnumDisplayTyp.eCodenummer_modul:
                            case EnumDisplayTyp.eCodenummer_firmwareversion:
                            case EnumDisplayTyp.eCodenummer_parameter:
                                // 39321 is shown as "^^". Any other number is shown as plain
                                // decimal digits, so 1234 gives "1234".
                                if (wertInt == 39321)
                                {
                                    wertString = "^^";
                                }
                                else
                                {
                                    wertString = "" + wertInt;
                                }

                                break;
                            case EnumDisplayTyp.eServicephase:
                            case EnumDisplayTyp.eEreignisspeicher_Anzahl:
                            case EnumDisplayTyp.eEreignisspeicher_Anzahl_mah:
                            case EnumDisplayTyp.eEreignisspeicher_Anzahl_tg:
                                break;
                            case EnumDisplayTyp.eSpannung_modul_und_batterie:
                                // GetModulstate turns the raw number into the text shown.
                                wertString = GetModulstate(wertInt);
                                break;
                            case EnumDisplayTyp.eSpannung_virtuell:
                            case EnumDisplayTyp.eFestpunktfahrt_Versorgung:
                            case EnumDisplayTyp.eFestpunktfahrt_Amplitude:
                            case EnumDisplayTyp.eFestpunktfahrt_Amplitude_Status:
                                break;
                            case EnumDisplayTyp.eLaufzeit_aktuelle_Betriebsart_in_prozent:
                                // Resetting wertInt to 0 stops the -1 check after the switch from
                                // replacing the helper's text with "--". The in_h case below and
                                // eLaufzeitverlust_in_bh do the same for GetOperatingTime and
                                // GetNormalOperatingTime.
                                wertInt = 0;
                                wertString = GetOperatingTimePercentageRate(GetActualDevice(), pInfo.Tel_ID);
                                break;
                            case EnumDisplayTyp.eLaufzeit_aktuelle_Betriebsart_in_h:
                                wertInt = 0;
                                wertString = GetOperatingTime(GetActualDevice(), pInfo.Tel_ID);
                                break;
                            case EnumDisplayTyp.eGleichspannung_romer:
                            case EnumDisplayTyp.eLadestrom_romer:
                            case EnumDisplayTyp.eEdelgaspumpe_aktuelle_Strom:
                            case EnumDisplayTyp.eEdelgaspumpe_mittlere_Stromaufnahme:
                            case EnumDisplayTyp.eEdelgaspumpe_Spannung:
                            case EnumDisplayTyp.eEdelgaspumpe_Versorgungsspannung:
                                break;
                            case EnumDisplayTyp.eEdelgaspumpe_vorhanden:
                                // 0 shows "115" and any other value shows "230".
                                if (wertInt == 0)
                                {
                                    wertString = "115";
                                }
                                else
                                {
                                    wertString = "230";
                                }

                                break;
                            case EnumDisplayTyp.eEdelgaspumpe_Spannung_Versorgung:
                            case EnumDisplayTyp.eEdelgaspumpe_Spannung_GD:
                            case EnumDisplayTyp.eEdelgaspumpe_Betriebsmodus:
                                break;
                            case EnumDisplayTyp.eShunt_Spannung:
                                // lw is value 2 of diagnostic register 214 in the active raw data.
                                // It gates whether the reading is shown at all.
                                lw = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(214).GetValue2();

                                // The reading is shown only when the telegram part is not 32767
                                // and the register value is 1 or 2. Otherwise the entry shows
                                // "--".
                                if (wertInt == 32767 || lw < 1 || lw > 2)
                                {
                                    wertString = "--";
                                }
                                else
                                {
                                    // Subtract 32768, divide by 100 and format with two decimals
                                    // in the current culture. For example, 33018 gives "2.50" and
                                    // 32518 gives "-2.50".
                                    wertString = String.Format("{0:0.00}", (wertInt - 32768) / 100.0);
                                }

                                break;
                            case EnumDisplayTyp.eShunt_Temperatur:
                            case EnumDisplayTyp.eShunt_Widerstand:
                                break;
                            case EnumDisplayTyp.ePt1000_Temperatur:
                                // Three register values are read: value 1 of register 214, and
                                // values 1 and 2 of register 206. They feed the formula below. If
                                // any of them is Int64.MaxValue, the entry shows "--".
                                long l1 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(214).GetValue1();
                                long l2 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(206).GetValue1();
                                long l3 = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(206).GetValue2();

                                if (l1 == Int64.MaxValue || l2 == Int64.MaxValue || l3 == Int64.MaxValue)
                                {
                                    wertString = "--";
                                }
                                else
                                {
                                    // The arithmetic is long, and the division by (200 - l1)
                                    // truncates before the final /10.0. Example: wertInt 150, l1
                                    // 100, l2 5000, l3 7000 gives 50*2000/100 = 1000, then
                                    // +5000-5000 = 1000, then 100, shown as "100". When l1 is 200
                                    // the division throws DivideByZeroException. The outer catch
                                    // then takes it, and no further rows of the page are
                                    // processed.
                                    double werttemp = ((wertInt - l1) * (l3 - l2) / (200 - l1) + l2 - 5000) / 10.0;
                                    wertString = "" + werttemp;
                                }

                                break;
                            case EnumDisplayTyp.eV_Kaltstelle:
                            case EnumDisplayTyp.eI_Kaltstelle:
                            case EnumDisplayTyp.eShuntstrom_romer:
                                // 39321 shows "^^". Any other value is shown in tenths, so 235
                                // gives "23.5", with the decimal separator taken from the current
                                // culture.
                                if (wertInt == 39321)
                                {
                                    wertString = "^^";
                                }
                                else
                                {
                                    double werttemp = wertInt / 10.0;
                                    wertString = "" + werttemp;
                                }

                                break;
                            case EnumDisplayTyp.eStrom:
                                // Values above 32767 are read as signed 16-bit by subtracting
                                // 65536. So 65436 becomes -100 and is shown as "-1", while 250 is
                                // shown as "2.5".
                                if (wertInt > 32767)
                                {
                                    wertInt = wertInt - 65535 - 1;
                                }

                                wertString = "" + wertInt / 100.0;
                                break;
                            case EnumDisplayTyp.eVergleichspannung:
                                // The value is shown in thousandths, so 1500 gives "1.5".
                                wertString = "" + wertInt / 1000.0;
                                break;
                            case EnumDisplayTyp.eLaufzeit_in_1secE:
                            case EnumDisplayTyp.eLaufzeit_in_10secE:
                            case EnumDisplayTyp.eOutputCurrent:
                            case EnumDisplayTyp.eLaufzeit_in_1minE:
                            case EnumDisplayTyp.eLaufzeit_in_s:
                            case EnumDisplayTyp.eLaufzeit_in_10minE:
                            case EnumDisplayTyp.eLaufzeit_in_10hE:
                            case EnumDisplayTyp.eLaufzeit_in_h:
                                break;
                            case EnumDisplayTyp.eLaufzeit_aus_4secE:
                                // The aus_ cases multiply the part by a fixed factor: 4 here, then
                                // 10, 60 and 3600. A part of 7 gives "28", "70", "420" and "25200"
                                // respectively.
                                wertString = "" + wertInt * 4;
                                break;
                            case EnumDisplayTyp.eLaufzeit_aus_10secE:
                                wertString = "" + wertInt * 10;
                                break;
                            case EnumDisplayTyp.eLaufzeit_aus_1minE:
                                wertString = "" + wertInt * 60;
                                break;
                            case EnumDisplayTyp.eLaufzeit_aus_10minE:
                                // The product is computed in int and then widened. Results below
                                // 60 are shown with the minute word; larger ones as h:mm with the
                                // hour word. For example, 4 gives "40 <minute>" and 15 gives 150,
                                // shown as "2:30 <hour>".
                                long lw8 = wertInt * 10;
                                if (lw8 < 60)
                                {
                                    wertString = lw8 + " " + GetLocalizedString("e_Minute");
                                }
                                else
                                {
                                    wertString = "" + lw8 / 60 + ":" + String.Format("{0:00}", lw8 % 60) + " " + GetLocalizedString("e_Hour");
                                }

                                break;
                            case EnumDisplayTyp.eLaufzeit_aus_10hE:
                                wertString = "" + wertInt * 3600;
                                break;
                            case EnumDisplayTyp.eLaufzeit_aus_h:
                                // Integer division drops the remainder, so 7300 gives "2".
                                wertString = "" + wertInt / 3600;
                                break;
                            case EnumDisplayTyp.eGesamtarbeitszeit_in_secE:
                            case EnumDisplayTyp.eGesamtarbeitszeit_in_hE:
                                break;
                            case EnumDisplayTyp.eGesamtarbeitszeit_in_bh:
                                // Both values of register 72 go to GetTimeLastError with value 1
                                // first. eRestlaufzeit reads the same register but passes it to
                                // GetTimeLastError_future.
                                lw = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(72).GetValue2();
                                long l = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(72).GetValue1();
                                wertString = GetTimeLastError(l, lw);
                                break;
                            case EnumDisplayTyp.eGesamtarbeitszeit_in_secEKW:
                            case EnumDisplayTyp.eGesamtarbeitszeit_in_hEKW:
                                break;
                            case EnumDisplayTyp.eSoftwareversion:
                                // The number is split by 60 into a whole part and a remainder, and
                                // the remainder is padded to two digits. So 125 gives ia 2 and ib
                                // 5, shown as "2:05".
                                int ia = wertInt / 60;
                                int ib = wertInt - ia * 60;
                                wertString = "" + ia;
                                wertString += ":";
                                if (ib < 10)
                                {
                                    wertString += "0";
                                }

                                wertString += "" + ib;
                                break;
                            case EnumDisplayTyp.e12V_Akkuspannung:
                                // The voltage is shown only when the low nibble of value 1 of
                                // register 208 is 1 or 2. This reads the current device's raw data
                                // via GetDAORohdatenAtIndex. The formula is the one used for shunt
                                // voltage but with one decimal, so 33968 gives "12.0".
                                long lowNibble208 = daoFactory.GetDAORohdatenAtIndex(GetActualDevice()).GetDiagnoseRegisterAtIndex(208).GetLowNibble1();
                                if (lowNibble208 > 0 && lowNibble208 < 3)
                                {
                                    wertString = String.Format("{0:0.0}", (wertInt - 32768) / 100.0);
                                }
                                else
                                {
                                    wertString = "--";
                                }

                                break;
                            case EnumDisplayTyp.e24V_Akkuspannung:
                                // This case uses the same formula and the same register 208, but
                                // tests its high nibble instead of the low nibble.
                                long highNibble208 = daoFactory.GetDAORohdatenAtIndex(GetActualDevice()).GetDiagnoseRegisterAtIndex(208).GetHighNibble1();
                                if (highNibble208 > 0 && highNibble208 < 3)
                                {
                                    wertString = String.Format("{0:0.0}", (wertInt - 32768) / 100.0);
                                }
                                else
                                {
                                    wertString = "--";
                                }

                                break;
                            case EnumDisplayTyp.eHomingFiHzOr:
                                break;
                            case EnumDisplayTyp.eIgnitionTime:
                                // 65535 shows the "b_Locked" text and 65534 the "b_Unbestimmt"
                                // text. Any other value is shown with the second word, so 30 gives
                                // "30 <second>".
                                if (wertInt == 65535)
                                {
                                    wertString = GetLocalizedString("b_Locked");
                                }
                                else if (wertInt == 65534)
                                {
                                    wertString = GetLocalizedString("b_Unbestimmt");
                                }
                                else
                                {
                                    wertString = "" + wertInt + " " + GetLocalizedString("e_Sekunde");
                                }

                                break;
                            case EnumDisplayTyp.eCathodeType_romer:
                                break;
                            case EnumDisplayTyp.eCathodeType_RP_200NL:
                            case EnumDisplayTyp.eCathodeType_RP_0255:
                                // The checks run in order: 39321 shows "^^", 0 shows "--", and 1
                                // shows "0". Any other value is shown as its own number, so 5
                                // gives "5".
                                if (wertInt == 39321)
                                {
                                    wertString = "^^";
                                }
                                else if (wertInt == 0)
                                {
                                    wertString = "--";
                                }
                                else if (wertInt == 1)
                                {
                                    wertString = "0";
                                }
                                else
                                {
                                    wertString = "" + wertInt;
                                }

                                break;
                            case EnumDisplayTyp.eCathodeType_RP_0996:
                                // This follows the same order as the two cases above, with one
                                // extra mapping: 2 shows "<<".
                                if (wertInt == 39321)
                                {
                                    wertString = "^^";
                                }
                                else if (wertInt == 0)
                                {
                                    wertString = "--";
                                }
                                else if (wertInt == 1)
                                {
                                    wertString = "0";
                                }
                                else if (wertInt == 2)
                                {
                                    wertString = "<<";
                                }
                                else
                                {
                                    wertString = "" + wertInt;
                                }

                                break;
                            case EnumDisplayTyp.eFestzeit_Countdown:
                            case EnumDisplayTyp.eFirmwareversion_myRemote:
                            case EnumDisplayTyp.eFirmwareversion_romer:
                            case EnumDisplayTyp.eSensorstrom:
                            case EnumDisplayTyp.eLetzterFehler_romer:
                            case EnumDisplayTyp.eUebersicht_Anlodung:
                            case EnumDisplayTyp.ePumpenstromunterbrechungen:
                            case EnumDisplayTyp.eEventspeicher_Pumpenstromunterbrechungen:
                                break;
                            case EnumDisplayTyp.eTMax:
                                // The part counts quarters, so 10 gives "2.5".
                                wertString = "" + wertInt * 0.25;
                                break;
                            case EnumDisplayTyp.eClusterspeicher:
                            case EnumDisplayTyp.eCathodeType_Sens17:
                                break;
                            case EnumDisplayTyp.eTemperatur_RP_01xx:
                            case EnumDisplayTyp.eDauerbetrieb_Schalter_ein:
                            case EnumDisplayTyp.e0_10V_Aktuell:
                            case EnumDisplayTyp.e0_10V_OFF:
                                // Integer division by 50 drops the remainder, so 149 gives "2" and
                                // 49 gives "0".
                                wertString = "" + wertInt / 50;
                                break;
                            case EnumDisplayTyp.e0_10V_Min:
                                // Zero is tested before 39321. Other values are shown in tenths,
                                // so 55 gives "5.5".
                                if (wertInt == 0)
                                {
                                    wertString = "--";
                                }
                                else if (wertInt == 39321)
                                {
                                    wertString = "^^";
                                }
                                else
                                {
                                    wertString = "" + wertInt / 10.0;
                                }

                                break;
                            case EnumDisplayTyp.e0_10V_Max:
                            case EnumDisplayTyp.eLadeprofil:
                            case EnumDisplayTyp.eStromgrenze:
                                break;
                            case EnumDisplayTyp.e12V_Akkuspannung_Power_Managment_Unit:
                                // Unlike e12V_Akkuspannung, only a low nibble of exactly 2 shows
                                // the voltage; a value of 1 gives "--".
                                if (daoFactory.GetDAORohdatenAtIndex(GetActualDevice()).GetDiagnoseRegisterAtIndex(208).GetLowNibble1() == 2)
                                {
                                    wertString = String.Format("{0:0.0}", (wertInt - 32768) / 100.0);
                                }
                                else
                                {
                                    wertString = "--";
                                }

                                break;
                            case EnumDisplayTyp.e12V_Akkuspannung_Power_Managment_Unit_Prognose:
                            case EnumDisplayTyp.e12V_Akkuspannung_Power_Managment_Unit_Projektsollwert:
                            case EnumDisplayTyp.e12V_Akkuspannung_Power_Managment_Unit_Grenzwert:
                                break;
                            case EnumDisplayTyp.eRestlaufzeit:
                                // Register 72 is passed here as (value 1, value 2) to
                                // GetTimeLastError_future.
                                lw = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(72).GetValue2();
                                long lr = daoFactory.GetAktiveDAORohdaten().GetDiagnoseRegisterAtIndex(72).GetValue1();
                                wertString = GetTimeLastError_future(lr, lw);
                                break;
                            case EnumDisplayTyp.eLaufzeit_aktuellerFehler_in_10hE:
                            case EnumDisplayTyp.eLaufzeit_aktuellerFehler_in_h:
                            case EnumDisplayTyp.eLaufzeit_aktuellerFehler:
                                break;
                            case EnumDisplayTyp.ePerspektivischeArbeitszeit_in_1hE:
                            case EnumDisplayTyp.ePerspektivischeArbeitszeit_in_10hE:
                            case EnumDisplayTyp.ePerspektivischeArbeitszeit_in_h:
                                break;
                            case EnumDisplayTyp.eEnergyConsumption:
                            case EnumDisplayTyp.ePulsstrom:
                            case EnumDisplayTyp.eGenerationByCathode:
                            case EnumDisplayTyp.eLaufzeitOhneZT:
                            case EnumDisplayTyp.eAnglodung_Hardware:
                            case EnumDisplayTyp.eAnglodung_Software:
                            case EnumDisplayTyp.eAnglodung_Zeit:
                            case EnumDisplayTyp.eOhmscherFehler:
                            case EnumDisplayTyp.eNotfallfahrt:
                            case EnumDisplayTyp.eV_Vielfachmessmenu:
                            case EnumDisplayTyp.e_G_mit_Vz:
                            case EnumDisplayTyp.eEnergieeinsparung_in_proz:
                            case EnumDisplayTyp.eSensitypdetect:
                                break;
                            case EnumDisplayTyp.eSerialNumber_myRemote:
                                // The file number comes from the active device record, not from
                                // the dp_id device.
                                wertString = daoFactory.GetAktivesDAOGeraetSimple().dAODevice.PE_Filenummer;
                                break;
                            case EnumDisplayTyp.eAbsStrom:
                            case EnumDisplayTyp.eaktPDM:
                            case EnumDisplayTyp.eSolldruck:
                            case EnumDisplayTyp.ekeinAnschluss:
                                break;
                            case EnumDisplayTyp.eBetriebsart:
                            case EnumDisplayTyp.eDiagnosegrenze:
                            case EnumDisplayTyp.eDruckwert:
                            case EnumDisplayTyp.eDruckmodul:
                            case EnumDisplayTyp.eFehlerART:
                            case EnumDisplayTyp.eMaxZellstrom:
                            case EnumDisplayTyp.eMinZellspannung:
                            case EnumDisplayTyp.eMinZellspannungCk:
                            case EnumDisplayTyp.eMittelZellspannung:
                            case EnumDisplayTyp.eProzent:
                            case EnumDisplayTyp.eRestproz:
                            case EnumDisplayTyp.eBarcode:
                                break;
                            case EnumDisplayTyp.eSystemzeit:
                                // A value of 0 shows "--". Any other value is added as seconds to
                                // the Unix epoch with an unspecified kind, so no time zone
                                // conversion happens. The "MMM" month abbreviation follows the
                                // current culture.
                                if (wertInt == 0)
                                {
                                    wertString = "--";
                                }
                                else
                                {
                                    DateTime sysDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
                                    DateTime sysUnixtime = sysDate.AddSeconds(wertInt);

                                    wertString = sysUnixtime.ToString("yyyy-MMM-dd HH:mm:ss");
                                }

                                break;
                            case EnumDisplayTyp.eRestlaufzeitHohlkathode:
                            case EnumDisplayTyp.eMaxStrom:
                            case EnumDisplayTyp.eMaxSpannung:
                            case EnumDisplayTyp.eMessdauer:
                                break;
                            case EnumDisplayTyp.eKennwert_GD:
                                // This search reads the active device (GetActiveDAODeviceSimple)
                                // and takes the first value of this type on each page. It stops at
                                // the first page whose value is not "--". The inner break leaves
                                // the page loop, and the break after the loop leaves the switch.
                                foreach (DAOPage page in GetActiveDAODeviceSimple().dAOPages)
                                {
                                    var werte = page.werte;
                                    DAODisplayValue? wert = werte.FirstOrDefault(w => w.anzeigeTypEnum == EnumDisplayTyp.eKennwert_GD);
                                    if (wert != null)
                                    {
                                        wertString = wert.Wert;

                                        if (wertString != "--")
                                        {
                                            break;
                                        }
                                    }

                                }

                                break;
                            case EnumDisplayTyp.eOP_Selbstdiagnose_iP01:
                            case EnumDisplayTyp.eSensor_Errors_B0:
                            case EnumDisplayTyp.eSensor_Errors_B2:
                            case EnumDisplayTyp.eSensor_Errors_B3:
                                // This is the same page search as for eKennwert_GD, but it runs on
                                // the dp_id device and matches on the row's numeric display type.
                                int pi = GetDeviceIndexWithID(dp_id);
                                foreach (DAOPage page in daoFactory.GetDAOGeraetSimpleAtIndex(pi).dAOPages)
                                {
                                    var werte = page.werte;
                                    DAODisplayValue? wert = werte.FirstOrDefault(w => w.anzeigeTyp == pInfo.Anzeigetyp_ID);
                                    if (wert != null)
                                    {
                                        wertString = wert.Wert;

                                        if (wertString != "--")
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            case EnumDisplayTyp.eGeraeteKennzeichnung:

                                // The entry shows dp_id itself as the device identification.
                                wertString = "" + dp_id;
                                break;
                            case EnumDisplayTyp.eEMV_Spannung:
                            case EnumDisplayTyp.eUZWStatus:
                            case EnumDisplayTyp.ePartCounter:
                            case EnumDisplayTyp.eTemperatur:
                                break;
                            case EnumDisplayTyp.eLetzterFehler:
                            case EnumDisplayTyp.eLetzterFehler_Zustaende:
                            case EnumDisplayTyp.eLetzter_Fehler_Hardware:
                            case EnumDisplayTyp.eLetzter_Fehler_Software:
                            case EnumDisplayTyp.eLetzter_Fehler_mit_Zeit:
                            case EnumDisplayTyp.eGenerationByCathode_mit_Ladetechnik:
                                break;
                            case EnumDisplayTyp.eLaufzeitverlust_in_sE:
                            case EnumDisplayTyp.eLaufzeitverlust_in_hE:
                            case EnumDisplayTyp.eLaufzeitverlust_in_h:
                                break;
                            case EnumDisplayTyp.eLaufzeitverlust_in_bh:
                                wertInt = 0;
                                wertString = GetNormalOperatingTime(GetActualDevice(), pInfo.Tel_ID);
                                break;
                            case EnumDisplayTyp.eBetriebszustand_NE_Schutzschaltung:
                            case EnumDisplayTyp.eBetriebszustand_NE_Ueberbrueckung:
                            case EnumDisplayTyp.eBetriebszustand_NE_Weiche:
                            case EnumDisplayTyp.eBetriebszustand_NE_Stromgrenze:
                                break;
                            case EnumDisplayTyp.eLaufzeitNenndrehzahl:
                            case EnumDisplayTyp.eLeistungspeicher:
                            case EnumDisplayTyp.eLeistungRegelung:
                            case EnumDisplayTyp.eLeistungAnalyse:
                                break;
                            case EnumDisplayTyp.eFestzeit_in_s_NE:
                            case EnumDisplayTyp.eCathodeType_RP_0997_NE:
                                break;
                            case EnumDisplayTyp.eFestzeit_in_h_NE:
                            case EnumDisplayTyp.eP2Cluster:
                            case EnumDisplayTyp.eSubstratvorwaermung:
                                break;
                            default:
                                // Display types without a case are logged with their number, and
                                // their wertString stays empty.
                                INTError.InfoEintragen(TAG + ".getWertAusTelegramm switch " + pInfo.Anzeigetyp_ID);
                                break;
                        }
                    }

                    // This assignment always replaces the "b_keineAngabe" default, even when
                    // wertString is empty.
                    daoPdfValue.Wert = wertString;

                    // Any wertInt of -1 left after decoding shows "--" whatever text the case
                    // produced. The Tel_Val 10 path and the cases that reset wertInt to 0 never
                    // reach this.
                    if (wertInt == -1)
                    {
                        daoPdfValue.Wert = "--";
                    }

                    // The chart data is cleared here, and only the chart section further down sets
                    // it again.
                    daoPdfValue.DiagrammData = null;
                    pdfValues.Add(daoPdfValue);
                    j++;

                    // For event and cluster memory, ErrorData is copied from display values with
                    // the same telegram block and display type. There is no break, so the last
                    // match on the last page wins.
                    if (pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eEreignisspeicher || pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eClusterspeicher)
                    {
                        int idx = GetDeviceIndexWithID(dp_id);
                        foreach (DAOPage page in daoFactory.GetDAOGeraetSimpleAtIndex(idx).dAOPages)
                        {
                            foreach (DAODisplayValue wert in page.werte)
                            {
                                if (wert.TelegrammBlock == pInfo.Tel_ID && wert.anzeigeTyp == daoPdfValue.AnzeigeTyp)
                                {
                                    daoPdfValue.ErrorData = wert.ErrorData;
                                }
                            }
                        }
                    }

                    // The barometer matches on display type only, not on telegram block. The last
                    // matching value's EreignisListe wins.
                    if (pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eEreignissbarometer)
                    {
                        int idx = GetDeviceIndexWithID(dp_id);
                        foreach (DAOPage page in daoFactory.GetDAOGeraetSimpleAtIndex(idx).dAOPages)
                        {
                            foreach (DAODisplayValue wert in page.werte)
                            {
                                if (wert.anzeigeTyp == daoPdfValue.AnzeigeTyp)
                                {
                                    daoPdfValue.Ereignisspeicher = wert.EreignisListe;
                                }
                            }
                        }
                    }

                    // The parameter list is built only when the dp_id device has parameter
                    // registers. Otherwise ParaList is left as the object initializer created it.
                    if (pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eParameter && daoFactory.GetDAOGeraetSimpleAtIndex(GetDeviceIndexWithID(dp_id)).dAOParaRegister != null)
                    {
                        daoPdfValue.ParaList = new List<DAODisplay>();
                        // GroupBy keeps groups in the order their first register appears in
                        // dAOParaRegister, and that order is the order in which the groups appear
                        // in ParaList.
                        IEnumerable < IEnumerable<DAOParaRegister>> paraGroupsList = daoFactory.GetDAOGeraetSimpleAtIndex(GetDeviceIndexWithID(dp_id)).dAOParaRegister.GroupBy(x => x.GetGroup());

                        foreach (IEnumerable<DAOParaRegister> paraGroup in paraGroupsList)
                        {
                            DAODisplay display = new DAODisplay();
                            // Each group first adds a heading entry. Group 12, for example, gets
                            // label key "p_g_0012", and its Wert holds the literal
                            // "__Überschrift__" instead of a value.
                            string str = String.Format("{0:0000}", paraGroup.First().GetGroup());
                            display.Beschriftung = GetLocalizedString("p_g_" + str);
                            display.Wert = "__Überschrift__";
                            daoPdfValue.ParaList.Add(display);

                            // OrderBy is stable, so registers with equal sort order keep their
                            // original order.
                            IOrderedEnumerable<DAOParaRegister> paraGroupOrderedList = paraGroup.OrderBy(x => x.GetSortorder());
                            foreach (DAOParaRegister para in paraGroupOrderedList)
                            {
                                // This filter tests GetParaTyp, but the switch below uses
                                // datentypTemp, which a format record can override. So the hidden
                                // and doubleArrayPunkt cases in the switch are reached only when a
                                // format record supplies that type.
                                if (para.GetControlVisible() && para.GetParaTyp() != (int)EnumParaTyp.hiddenByte_n && para.GetParaTyp() != (int)EnumParaTyp.hiddenTwoByte_n && para.GetParaTyp() != (int)EnumParaTyp.doubleArrayPunkt)
                                {
                                    DAODisplay displayPara = new DAODisplay();
                                    displayPara.ParameterID = para.GetId();

                                    // The label key is the parameter id padded to five digits, so
                                    // 123 gives "p_b_00123". A format record, if found, replaces
                                    // this label with its own translation.
                                    str = String.Format("{0:00000}", displayPara.ParameterID);
                                    displayPara.Beschriftung = GetLocalizedString("p_b_" + str);

                                    double wert1 = 0;
                                    // wert1 is what ComputeAWert returns for the raw value and the
                                    // Helpers.isFahrenheit flag. The time and decimal formats work
                                    // on wert1, while counters, comboboxes and plain numbers print
                                    // the raw GetWert().
                                    wert1 = para.ComputeAWert(para.GetWert(), Helpers.isFahrenheit);

                                    String? formatierungString = "";
                                    int datentypTemp = 0;

                                    // A format record is looked up only when the parameter has
                                    // VisuIDs. It supplies the format string, the data type (0
                                    // falls back to paraObj.Datentypen_ID) and the label. Without
                                    // VisuIDs, or when no record is found, the register's own
                                    // format and type are used.
                                    if (para.paraObj.VisuIDs != null)
                                    {
                                        DAOParaFormat? dpf = diagnosticDB.GetParaFormat(dp_id, visuID, para.paraObj.Parameter_ID);
                                        if(dpf != null)
                                        {
                                            formatierungString = dpf.Formatierung;
                                            datentypTemp = dpf.DatentypenID;

                                            if(datentypTemp == 0)
                                            {
                                                datentypTemp = para.paraObj.Datentypen_ID;
                                            }
                                            displayPara.Beschriftung = GetLocalizedString(dpf.UebersetzungsID);
                                        }
                                        else
                                        {
                                            formatierungString = para.GetFormatierung();
                                            datentypTemp = para.GetParaTyp();
                                        }
                                        
                                    }
                                    else
                                    {
                                        formatierungString = para.GetFormatierung();
                                        datentypTemp = para.GetParaTyp();
                                    }
                                    

                                    displayPara.Datentyp = (EnumParaTyp)datentypTemp;

                                    // Undefined, ON_OFF, bit, hiddenByte_n and the Sep time types
                                    // add no entry. Every other handled type adds exactly one
                                    // entry to ParaList.
                                    switch ((EnumParaTyp)datentypTemp)
                                    {
                                        case EnumParaTyp.combobox_n:
                                        case EnumParaTyp.combobox_BE:
                                        case EnumParaTyp.counter_n:
                                        case EnumParaTyp.counter_BE:
                                            // These types show the raw register value unchanged.
                                            displayPara.Wert = para.GetWert() + "";
                                            daoPdfValue.ParaList.Add(displayPara);

                                            break;
                                        case EnumParaTyp.time_n:
                                        case EnumParaTyp.time_sb:
                                        case EnumParaTyp.time_w:
                                        case EnumParaTyp.timecounter_n:
                                        case EnumParaTyp.timecounter_BE:
                                        case EnumParaTyp.timecounter_s_b:
                                        case EnumParaTyp.iTime_ms:
                                        case EnumParaTyp.iTime_s:
                                        case EnumParaTyp.iTime_m:
                                        case EnumParaTyp.iTime_h:
                                        case EnumParaTyp.iTime_d:
                                        case EnumParaTyp.iTime_ms_ast:
                                        case EnumParaTyp.iTime_s_ast:
                                        case EnumParaTyp.iTime_m_ast:
                                        case EnumParaTyp.iTime_h_ast:
                                        case EnumParaTyp.iDate_d_m_y:
                                            // The time and decimal types build their text from the
                                            // parts wo + se + vorkomma + trenner + nachkomma +
                                            // unit2. The format string decides how wert1 is split
                                            // into those parts, and the steps after the inner
                                            // switch trim them.
                                            String wo = "";
                                            String vorkomma = "";
                                            String nachkomma = "";
                                            String trenner = "";
                                            String se = "";
                                            String unit2 = "Ohm";

                                            switch (formatierungString)
                                            {
                                                case "%3.1z":
                                                case "%4.1z":
                                                case "%5.1z":
                                                    trenner = ",";//Trenner
                                                    // The value is split into a whole part and one
                                                    // rounded decimal, so 12.34 gives vorkomma "12" and
                                                    // nachkomma "3".
                                                    vorkomma = "" + (Math.Floor(wert1)); //Vorkommastelle
                                                    nachkomma = "" + Math.Round((wert1 % 1.0) * 10.0); //Nachkommastelle
                                                    break;

                                                case "%3.2z":
                                                    trenner = ",";//Trenner
                                                    vorkomma = "" + (Math.Floor(wert1)); //Vorkommastelle
                                                    nachkomma = "" + Math.Round((wert1 % 1.0) * 100.0); //Nachkommastelle
                                                    break;

                                                case "%6.1z":
                                                    trenner = ",";//Trenner
                                                    // Here wo is wert1/60 and vorkomma the remainder mod
                                                    // 60, so 125.5 gives wo "2", vorkomma "5" and
                                                    // nachkomma "5". Unit id 1 picks the hour word for
                                                    // se; any other unit id picks the minute word.
                                                    wo = "" + (Math.Floor(wert1 / 60.0));
                                                    vorkomma = "" + (Math.Floor(wert1 % 60.0));
                                                    nachkomma = "" + Math.Round((wert1 % 1.0) * 10.0);
                                                    if (para.GetEinheit() == 1)
                                                    {
                                                        se = GetLocalizedString("e_Hour");
                                                    }
                                                    else
                                                    {
                                                        se = GetLocalizedString("e_Minute");
                                                    }
                                                    break;

                                                case "%6.2z":
                                                case "%7.2z":
                                                    trenner = ",";//Trenner
                                                    wo = "" + (Math.Floor(wert1 / 60.0));
                                                    vorkomma = "" + (Math.Floor(wert1 % 60.0));
                                                    // The hundredths are floored rather than rounded, so
                                                    // 10.567 gives nachkomma "56".
                                                    nachkomma = "" + (Math.Floor((wert1 % 1.0) * 100.0));
                                                    if (para.GetEinheit() == 1)
                                                    {
                                                        se = GetLocalizedString("e_Hour");
                                                    }
                                                    else
                                                    {
                                                        se = GetLocalizedString("e_Minute");
                                                    }
                                                    break;

                                                case "%2z":
                                                case "%3z":
                                                case "%4z":
                                                    // wert1 is split by 3600 and 60, with the hour or
                                                    // minute word as separator. So 3725 gives wo "1",
                                                    // vorkomma "2" and nachkomma "5".
                                                    if (para.GetEinheit() == 1)
                                                    {
                                                        trenner = GetLocalizedString("e_Hour");
                                                    }
                                                    else
                                                    {
                                                        trenner = GetLocalizedString("e_Minute");
                                                    }
                                                    wo = "" + (Math.Floor(wert1 / 3600.0));
                                                    vorkomma = "" + (Math.Floor(wert1 % 3600.0 / 60.0));
                                                    nachkomma = "" + (wert1 % 60.0);
                                                    break;

                                                case "%5z":
                                                case "%6z":
                                                    // The split is the same as for the "%2z" group, but
                                                    // se also gets a word: day for unit id 1, hour
                                                    // otherwise.
                                                    if (para.GetEinheit() == 1)
                                                    {
                                                        trenner = GetLocalizedString("e_Hour");
                                                        se = GetLocalizedString("e_Day");
                                                    }
                                                    else
                                                    {
                                                        trenner = GetLocalizedString("e_Minute");
                                                        se = GetLocalizedString("e_Hour");
                                                    }
                                                    wo = "" + (Math.Floor(wert1 / 3600.0));
                                                    vorkomma = "" + (Math.Floor(wert1 % 3600.0 / 60.0));
                                                    nachkomma = "" + (wert1 % 60.0);
                                                    break;

                                                case "%2d":
                                                case "%3d":
                                                case "%4d":
                                                case "%5d":
                                                    trenner = "";
                                                    // Only nachkomma is set, so the whole value is
                                                    // printed as one number.
                                                    nachkomma = "" + wert1;
                                                    break;

                                                case "%2.1f":
                                                case "%3.1f":
                                                case "%4.1f":
                                                case "%5.1f":
                                                case "%6.1f":
                                                    trenner = ",";//Trenner
                                                    vorkomma = "" + (Math.Floor(wert1)); //Vorkommastelle
                                                    nachkomma = "" + Math.Round((wert1 % 1.0) * 10.0); //Nachkommastelle
                                                    break;

                                                case "%4.2h":
                                                    // The hundredths are truncated to int, and the high
                                                    // and low bytes are printed as "high.low". So 2.6
                                                    // gives 260, which is 0x0104 and is shown as "1.04".
                                                    int hundertstel = (int)(wert1 * 100);
                                                    nachkomma = "" + ((hundertstel & 0xFF00) >> 8) + "." + String.Format("{0:D2}", (hundertstel & 0xFF));
                                                    break;

                                                case "%4.2f":
                                                case "%5.2f":
                                                case "%6.2f":
                                                    trenner = ",";//Trenner
                                                    vorkomma = "" + (Math.Floor(wert1)); //Vorkommastelle
                                                    nachkomma = "" + Math.Round((wert1 % 1.0) * 100.0); //Nachkommastelle
                                                    break;

                                                case "%6.3f":
                                                    trenner = ",";//Trenner
                                                    vorkomma = "" + (Math.Floor(wert1)); //Vorkommastelle
                                                    nachkomma = "" + Math.Round((wert1 % 1.0) * 1000.0); //Nachkommastelle
                                                    break;

                                                // The two bytes of the raw value become two
                                                // characters, high byte first, so 0x4142 gives
                                                // vorkomma "A" and nachkomma "B".
                                                case "%1s":
                                                case "%2s":
                                                    //ASCII
                                                    nachkomma = ((char)(para.GetWert() & 0xFF)) + "";
                                                    vorkomma = ((char)(para.GetWert() >> 8 & 0xFF)) + "";
                                                    break;

                                                default:
                                                    // An unknown format is logged, and every part stays
                                                    // empty, so the value ends up as just spaces and the
                                                    // unit.
                                                    INTError.InfoEintragen(TAG + ".PdfFüllen " + formatierungString + " nicht vorhaden");
                                                    break;
                                            }

                                            // The spaces appended here separate the parts. The
                                            // checks below then remove the pieces that are not
                                            // needed.
                                            se = se + " ";
                                            trenner = trenner + " ";

                                            // A zero wo part drops wo and se. For non-comma
                                            // formats a zero vorkomma also drops its separator. So
                                            // "%2z" with 45 gives "45" plus unit, while 125 gives
                                            // "2<minute> 5" plus unit.
                                            if (wo == "0")
                                            {
                                                wo = "";
                                                se = "";
                                                if (vorkomma == "0" && trenner != ", ")
                                                {
                                                    vorkomma = "";
                                                    trenner = "";
                                                }
                                            }
                                            // For comma formats the space after the comma is
                                            // removed. So "%3.1z" with 12.34 gives " 12,3" plus
                                            // unit, where the leading space is the unused se.
                                            if (trenner == ", ")
                                            {
                                                trenner = ",";
                                            }
                                            // Unit id 5 keeps the literal "Ohm". Every other unit
                                            // id is resolved to its unit text for the current
                                            // device.
                                            if (para.GetEinheit() != 5)
                                            {
                                                unit2 = IdUnitToUnitText(para.GetEinheit(), GetActualDevice());
                                            }

                                            displayPara.Wert = wo + se + vorkomma + trenner + nachkomma + unit2;

                                            // A time_w value of exactly 65535 is replaced by the
                                            // "b_Locked" text after formatting.
                                            if ((EnumParaTyp)datentypTemp == EnumParaTyp.time_w && wert1 == 65535)
                                            {
                                                displayPara.Wert = GetLocalizedString("b_Locked");
                                            }

                                            daoPdfValue.ParaList.Add(displayPara);

                                            break;

                                        case EnumParaTyp.Text:
                                        case EnumParaTyp.paraString:
                                            // Text parameters show GetText instead of a number.
                                            displayPara.Wert = para.GetText();
                                            daoPdfValue.ParaList.Add(displayPara);
                                            break;

                                        case EnumParaTyp.iwert_dez_n:
                                            displayPara.Wert = para.GetWert() + "";
                                            daoPdfValue.ParaList.Add(displayPara);
                                            break;

                                        case EnumParaTyp.undefined:
                                        case EnumParaTyp.ON_OFF:
                                        case EnumParaTyp.ON_OFF_led:
                                            //do nothing;
                                            break;

                                        case EnumParaTyp.hiddenTwoByte_n:
                                            displayPara.Wert = para.GetWert() + "";
                                            daoPdfValue.ParaList.Add(displayPara);
                                            break;

                                        case EnumParaTyp.paraBits:
                                        case EnumParaTyp.iBitkode:
                                            //do nothing;
                                            break;

                                        case EnumParaTyp.hiddenByte_n:
                                            //do nothing;
                                            break;

                                        case EnumParaTyp.doubleArray:
                                            // The format string lists parameter ids separated by
                                            // "/". Their values are looked up in the same sorted
                                            // group and joined with ":", so "101/102" with values
                                            // 8 and 30 gives "8:30". Each piece goes through
                                            // Convert.ToInt32, so a non-numeric piece throws
                                            // FormatException, which ends the page in the outer
                                            // catch.
                                            String[] formatTeile = formatierungString.Split('/');

                                            foreach (String _var in formatTeile)
                                            {
                                                DAOParaRegister? paraReg = paraGroupOrderedList.FirstOrDefault(a => a.paraObj.Parameter_ID == Convert.ToInt32(_var));

                                                if (paraReg != null)
                                                {
                                                    displayPara.Wert += paraReg.GetWert() + ":";
                                                }
                                            }

                                            if (displayPara.Wert.EndsWith(":"))
                                            {
                                                displayPara.Wert = displayPara.Wert.Substring(0, displayPara.Wert.Length - 1);//Letztes : entfernen
                                            }

                                            daoPdfValue.ParaList.Add(displayPara);
                                            break;

                                        case EnumParaTyp.doubleArrayPunkt:
                                            // This works like doubleArray but joins the values
                                            // with ".", so two values of 1 and 2 give "1.2".
                                            formatTeile = formatierungString.Split('/');

                                            foreach (String _var in formatTeile)
                                            {
                                                DAOParaRegister? paraReg = paraGroupOrderedList.FirstOrDefault(a => a.paraObj.Parameter_ID == Convert.ToInt32(_var));

                                                if(paraReg != null)
                                                {
                                                    displayPara.Wert += paraReg.GetWert() + ".";
                                                }
                                            }

                                            if (displayPara.Wert.EndsWith("."))
                                            {
                                                displayPara.Wert = displayPara.Wert.Substring(0, displayPara.Wert.Length - 1);//Letztes . entfernen
                                            }

                                            daoPdfValue.ParaList.Add(displayPara);
                                            break;
                                        case EnumParaTyp.iTime_s_hSep:
                                        case EnumParaTyp.iTime_s_mSep:
                                            //Do nothing
                                            break;

                                        default:
                                            // Other data types are logged with the parameter id
                                            // and type, and no entry is added for them.
                                            INTError.InfoEintragen(TAG + ".PDFFüllen - Parameter is not displayed in PDF \nPara-ID: " + para.paraObj.Parameter_ID + "Display-Typ: " + datentypTemp);
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // For chart and log types, DiagrammData is copied from display values with the
                    // same telegram block and display type. Only non-null data is copied, and the
                    // last non-null match wins.
                    if(pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eDATENLOG_Ladegeraet || pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eDATENLOG_Ladegeraet12V ||
                        pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eShuntstrom || pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eShuntV ||
                        pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eShuntW || pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eShuntAh ||
                        pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eShuntt || pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.ePt1000_Temperatur_k || pInfo.Anzeigetyp_ID == (int)EnumDisplayTyp.eTemperatur_RP_01xx)
                    {
                        switch ((EnumDisplayTyp)pInfo.Anzeigetyp_ID)
                        {
                            case EnumDisplayTyp.eDATENLOG_Ladegeraet:
                            case EnumDisplayTyp.eDATENLOG_Ladegeraet12V:
                            case EnumDisplayTyp.eShuntstrom:
                            case EnumDisplayTyp.eShuntV:
                            case EnumDisplayTyp.eShuntt:
                            case EnumDisplayTyp.eShuntW:
                            case EnumDisplayTyp.eShuntAh:
                            case EnumDisplayTyp.ePt1000_Temperatur_k:
                            case EnumDisplayTyp.eTemperatur_RP_01xx:
                                int id = GetDeviceIndexWithID(dp_id);
                                foreach (DAOPage page in daoFactory.GetDAOGeraetSimpleAtIndex(id).dAOPages)
                                {
                                    foreach (DAODisplayValue wert in page.werte)
                                    {
                                        if (wert.TelegrammBlock == pInfo.Tel_ID && wert.anzeigeTyp == daoPdfValue.AnzeigeTyp)
                                        {
                                            if (wert.DiagrammData != null)
                                            {
                                                daoPdfValue.DiagrammData = wert.DiagrammData;
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    // PDFBlock_ID is 1-based. If it is 3 and idsBlock is empty, three empty lists
                    // are added and the entry goes into index 2. Lower blocks with no rows stay as
                    // empty lists. A PDFBlock_ID of 0 or less makes ElementAt throw
                    // ArgumentOutOfRangeException, which ends the page in the catch.
                    int block = pInfo.PDFBlock_ID - 1;

                    while (idsBlock.Count <= block)
                    {
                        idsBlock.Add(new List<DAOPdfValue>());
                    }

                    idsBlock.ElementAt(block).Add(daoPdfValue);
                }
            }
            catch (Exception ex)
            {
                // The entry being built and all remaining rows are dropped. The caller gets only
                // the blocks filled before the exception.
                INTError.ErrEintrag(TAG + ".PdfFüllen", ex);
            }

            return idsBlock;
        }
    }
}
