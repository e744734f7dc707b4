/*
 * Handles one received frame of the parameter protocol by advancing a state machine kept in
 * ParameterStatus. Frames that fail the CRC check are dropped. Each state checks the frame's
 * command code through GetKommando. On the expected reply it resets the retry counter
 * SendenWiederholung and calls ParaStart with the next state. FlowControl, shared with the
 * callers, names the job that is waiting (read, write, install, password). It is read to choose
 * branches and set to report results. A read walks from the mode switch through the read-only
 * parameters, then the writable ones, then user levels and texts, collecting entries in
 * paraSpeicher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        #region Empfangen - Parameter
        /// <summary>
        /// When crcOK is true, the caller has already checked the frame and the recheck is skipped.
        /// </summary>
        public void ParaReceived(byte[] byteExtra, bool crcOK)
        {
            try
            {
                // A frame is valid when the caller marked it so or Helpers.PrüfeCRC accepts it.
                // Otherwise it is recorded as a receive error with tag "1", logged and dropped,
                // with no state change.
                if (!(crcOK || Helpers.PrüfeCRC(byteExtra)))
                {
                    AddReceivingLRCError(byteExtra, "1");
                    INTError.DatEintragen("-- CRC: " + Helpers.Message2string(byteExtra));
                    return;
                }
                // Replies that do not fit the current state are logged with an "XX" prefix, and
                // ParameterStatus stays unchanged.
                switch (ParameterStatus)
                {
                    case Helpers.PARASTATUS.AUS:
                        GetFlowControl(); //Bei unaufgeforderten Daten die Quittung ignorieren
                        break;
                    // START accepts only command 99 or 100 in a 15-byte frame. Anything else is
                    // logged and the state stays START.
                    case Helpers.PARASTATUS.START:
                        GetKommando(byteExtra);
                        if (GetKommando(byteExtra) == 99 || GetKommando(byteExtra) == 100)
                        {
                            if (byteExtra.Length == 15)
                            {
                                //Quittung bei Gerät1 auf Empfang RPG
                                if (GetKommando(byteExtra) == 100)
                                {
                                    //RPG Datensatz mit 57600 Baud, RPI mit 4800 Baud,
                                    //darum die Geräteschnittstelle jetzt umstellen auf 57600
                                    DataCentral.comm.USBConnect(57600);
                                }
                                SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                                                        ParaStart(Helpers.PARASTATUS.E_START, EnumFlowControl.ParaLesen_1, "");
                                break;
                            }
                            INTError.DatEintragen("XX: " + Helpers.Message2string(byteExtra) +
                                                  " Kommand " + GetKommando(byteExtra));
                            break;
                        }
                        INTError.DatEintragen("XX: " + Helpers.Message2string(byteExtra) +
                                              " Kommand " + GetKommando(byteExtra));
                        break;
                    // E_START moves on for any frame that passed the CRC check, without looking at
                    // its command.
                    case Helpers.PARASTATUS.E_START:
                        SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                        ParaStart(Helpers.PARASTATUS.UMSCHALTUNG5, EnumFlowControl.ParaLesen_1, "");
                        break;
                    // UMSCHALTUNG5 needs command 99 or 100 in a 17-byte frame. FlowControl then
                    // picks the next state: PDF, AI and any unlisted value count the read-only
                    // parameters, WaitAufWritePara and WaitAufInstall count the writable ones, and
                    // the three PW values start the password check. WaitAufReset closes, and the
                    // two Wechsel values only change FlowControl.
                    case Helpers.PARASTATUS.UMSCHALTUNG5:
                        if (GetKommando(byteExtra) == 99 || GetKommando(byteExtra) == 100)
                            if (byteExtra.Length == 17)
                            {
                                SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                                GetFlowControl();

                                if (GetFlowControl() == EnumFlowControl.WaitAufParaWechsel)
                                {
                                    // Task.Delay(2000).Wait() blocks this receive call for two
                                    // seconds before ParaWechsel is set.
                                    Task.Delay(2000).Wait();
                                    SetFlowControl(EnumFlowControl.ParaWechsel);
                                }
                                else if
                                    (GetFlowControl() == EnumFlowControl.WaitAufParaPDF ||
                                     GetFlowControl() == EnumFlowControl.WaitAufParaAI)
                                {
                                    ParaStart(Helpers.PARASTATUS.LESEN_R_ANZAHL, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.KPDSchreiben_WaitAufPara)
                                    SetFlowControl(EnumFlowControl.KPDSchreiben_ParaWechsel);
                                else if (GetFlowControl() == EnumFlowControl.WaitAufPW)
                                    ParaStart(Helpers.PARASTATUS.PARA_PW, EnumFlowControl.WaitAufPW, "");
                                else if (GetFlowControl() == EnumFlowControl.KPDLesen_WaitAufPW)
                                    ParaStart(Helpers.PARASTATUS.PARA_PW, EnumFlowControl.KPDLesen_WaitAufPW,
                                        "");
                                else if (GetFlowControl() == EnumFlowControl.WaitAufReset)
                                {
                                    ParaStart(Helpers.PARASTATUS.CLOSE_Para, EnumFlowControl.WaitAufReset,
                                        "");
                                    // FlowControl is set again after ParaStart, so it reads
                                    // WaitAufReset whatever ParaStart left there.
                                    SetFlowControl(EnumFlowControl.WaitAufReset);
                                }
                                else if
                                    (GetFlowControl() == EnumFlowControl.WaitAufWritePara ||
                                     GetFlowControl() == EnumFlowControl.WaitAufInstall)
                                    ParaStart(Helpers.PARASTATUS.LESEN_W_ANZAHL, EnumFlowControl.ParaLesen_1,
                                        "");
                                else if (GetFlowControl() == EnumFlowControl.KPDSchreiben_WaitAufPW)
                                    ParaStart(Helpers.PARASTATUS.PARA_PW, EnumFlowControl.KPDSchreiben_WaitAufPW,
                                        "");
                                else // EnumFlowControl == EnumFlowControl.WaitAufPara
                                    ParaStart(Helpers.PARASTATUS.LESEN_R_ANZAHL, EnumFlowControl.ParaLesen_1, "");
                                break;
                            }
                            else
                            {
                                INTError.DatEintragen("XX: " + Helpers.Message2string(byteExtra));
                                break;
                            }
                        INTError.DatEintragen("XX: " + Helpers.Message2string(byteExtra));
                        break;
                    // Command 47 carries the count of writable parameters, later used as the
                    // progress divisor. Unlike LESEN_R_ANZAHL, this does not recreate
                    // paraSpeicher, so the write pass adds to, or matches against, the list from
                    // the read pass.
                    case Helpers.PARASTATUS.LESEN_W_ANZAHL:
                        if (GetKommando(byteExtra) == 47)
                        {
                            // Parameter Antwort von P50er
                            SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                            AnzahlSchreibParameter = Helpers.GetValue1(byteExtra, 4);
                            ParameterEmpfangen.AnzParameter = 0;
                            INTError.DatEintragen("AnzahlSchreibParameter: " + AnzahlSchreibParameter);
                            indexPSpeicher = 0;
                            ParaStart(Helpers.PARASTATUS.LESEN_W, EnumFlowControl.ParaLesen_1, "");
                            break;
                        }
                        INTError.DatEintragen("XX nicht 47: " + Helpers.Message2string(byteExtra));
                        break;
                    // Command 48 carries one writable parameter. A new LESEN_W request follows
                    // every 48 reply, whether or not the reply was stored.
                    case Helpers.PARASTATUS.LESEN_W:
                        if (GetKommando(byteExtra) == 48)
                        {
                            // Parameter Antwort von P50er
                            GetFlowControl();
                            if (GetFlowControl() == EnumFlowControl.WaitAufWritePara ||
                                GetFlowControl() == EnumFlowControl.WaitAufInstall)
                            {
                                // For write and install jobs, a parameter not seen before is
                                // appended as changeable with flag 'x'. The list is created if no
                                // read pass made one.
                                if (IsNewWriteParameter(byteExtra))
                                {
                                    if (paraSpeicher == null)
                                    {
                                        paraSpeicher = new List<DAOParaRegister>();
                                    }
                                    paraSpeicher.Add(new DAOParaRegister(byteExtra, mDataCentral.diagnosticDB));
                                    paraSpeicher.Last().SetIsAenderbar(true);
                                    paraSpeicher.Last().SetFlag('x');
                                    INTError.DatEintragen("gelesen -: " + paraSpeicher.Last().GetId());
                                    // Parameter ID 927 carries the password, which is kept in
                                    // PASSWORT for the later PARA_PW comparison.
                                    if (paraSpeicher.Last().paraObj.Parameter_ID == 927)
                                        PASSWORT = paraSpeicher.Last().GetWert();
                                    indexPSpeicher++;
                                    // Progress is the share of parameters received so far; 3 of 12
                                    // gives 0.25.
                                    ParameterEmpfangen.AnzParameter = (double)indexPSpeicher /
                                                                      AnzahlSchreibParameter;
                                }
                            }
                            else if (GetFlowControl() == EnumFlowControl.WaitAufPara ||
                                     GetFlowControl() == EnumFlowControl.WaitAufParaErw)
                            {
                                // For plain read jobs, the writable reply only marks the
                                // already-read entry with the same ID as changeable.
                                if (IsWriteParameterInList(byteExtra))
                                {
                                    try
                                    {
                                        var paraID = Helpers.GetValue1(byteExtra, 4);
                                        // First throws when no entry has this ID. The catch still
                                        // advances the index, so progress keeps counting.
                                        paraSpeicher.First(c => c.paraObj.Parameter_ID == paraID)
                                            .SetIsAenderbar(true);
                                        INTError.DatEintragen("gelesen -: " + paraID);
                                        if (paraID == 927)
                                            PASSWORT =
                                                paraSpeicher.First(c => c.paraObj.Parameter_ID == paraID)
                                                    .GetWert();
                                        indexPSpeicher++;
                                        ParameterEmpfangen.AnzParameter = (double)indexPSpeicher /
                                                                          AnzahlSchreibParameter;
                                    }
                                    catch (Exception)
                                    {
                                        indexPSpeicher++;
                                    }
                                }
                            }
                            SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                            ParaStart(Helpers.PARASTATUS.LESEN_W, EnumFlowControl.ParaLesen_1, "");
                            break;
                        }
                        // Command 255 with value 2003 ends the list. Install jobs go on to the
                        // user-level walk from index 0; all others go to LESEN_P.
                        if (GetKommando(byteExtra) == 255 && Helpers.GetValue1(byteExtra, 4) == 2003)
                        {
                            // Wenn Installieren
                            if (GetFlowControl() == EnumFlowControl.WaitAufInstall)
                            {
                                indexPSpeicher = 0;
                                ParaStart(Helpers.PARASTATUS.AllLesen, EnumFlowControl.ParaLesen_1, "");
                                break;
                            }
                            ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                            break;
                        }
                        INTError.DatEintragen("XX nicht 48: " + Helpers.Message2string(byteExtra));
                        break;
                    case Helpers.PARASTATUS.LESEN_R_ANZAHL:
                        // Command 45 carries the read-only parameter count, and a fresh
                        // paraSpeicher starts an empty list.
                        if (GetKommando(byteExtra) == 45)
                        {
                            // Parameter Antwort von P50er
                            SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                            AnzahlLeseParameter = Helpers.GetValue1(byteExtra, 4);
                            ParameterEmpfangen.AnzParameter = 0;
                            INTError.DatEintragen("AnzahlLeseParameter: " + AnzahlLeseParameter);
                            paraSpeicher = new List<DAOParaRegister>();
                            indexPSpeicher = 0;
                            ParaStart(Helpers.PARASTATUS.LESEN_R, EnumFlowControl.ParaLesen_1, "");
                            break;
                        }
                        INTError.DatEintragen("XX nicht 45: " + Helpers.Message2string(byteExtra));
                        break;
                    case Helpers.PARASTATUS.LESEN_R:
                        // Command 46 carries one read-only parameter, stored as not changeable.
                        // Duplicate IDs are kept when the device family lists DoubleReadParameter.
                        if (GetKommando(byteExtra) == 46)
                        {
                            // Parameter Antwort von P50er

                            if (IsNewReadParameter(byteExtra) ||
                                mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Funktionserweiterungen
                                    .Contains(EnumFunctionalExtensions.DoubleReadParameter))
                            {
                                paraSpeicher.Add(new DAOParaRegister(byteExtra, mDataCentral.diagnosticDB));
                                paraSpeicher.Last().SetIsAenderbar(false);
                                paraSpeicher.Last().SetFlag('x');
                                INTError.DatEintragen("gelesen -: " + paraSpeicher.Last().GetId());
                                indexPSpeicher++;
                            }
                            SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                            ParaStart(Helpers.PARASTATUS.LESEN_R, EnumFlowControl.ParaLesen_1, "");
                            // Progress is computed after ParaStart; 10 of 40 gives 0.25.
                            ParameterEmpfangen.AnzParameter = (double)indexPSpeicher / (double)AnzahlLeseParameter;
                            break;
                        }
                        // At the end of the read-only list, PDF and AI jobs skip the writable pass
                        // and go to LESEN_P, and all others count the writable parameters next.
                        // Here FlowControl is read as a field, not through GetFlowControl.
                        if (GetKommando(byteExtra) == 255 && Helpers.GetValue1(byteExtra, 4) == 2003)
                        {
                            if (FlowControl == EnumFlowControl.WaitAufParaPDF ||
                                FlowControl == EnumFlowControl.WaitAufParaAI)
                                ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                            else
                            {
                                indexPSpeicher = 0;
                                ParaStart(Helpers.PARASTATUS.LESEN_W_ANZAHL, EnumFlowControl.ParaLesen_1, "");
                            }
                            break;
                        }
                        INTError.DatEintragen("XX nicht 46: " + Helpers.Message2string(byteExtra));
                        break;
                    case Helpers.PARASTATUS.LESEN_USERLVL:
                        // LESEN_USERLVL takes no action for any command.
                        if (GetKommando(byteExtra) != 415) break;
                        break;
                    case Helpers.PARASTATUS.AllLesen:
                        // Command 55 gives the user level of the parameter whose ID GetValue1
                        // reads at position 4. The level itself is read at position 20.
                        if (GetKommando(byteExtra) == 55)
                        {
                            // Userlevel ParameterAntwort von P50er
                            Int64 ID = Helpers.GetValue1(byteExtra, 4);
                            int Index = paraSpeicher.FindIndex(s => s.GetId() == ID);

                            if (paraSpeicher.FindIndex(s => s.GetId() == ID) != -1)
                            {
                                Int32 db;
                                // A nonzero level is stored and the walk moves on: further
                                // AllLesen requests until the index reaches paraSpeicher.Count,
                                // then LESEN_P. Level 0 is only logged, an unknown ID is ignored,
                                // and in both cases no next request is started here.
                                if ((db = (Int32)Helpers.GetValue1(byteExtra, 20)) != 0)
                                {
                                    paraSpeicher[Index].SetBenutzerLevel((Int32)Helpers.GetValue1(byteExtra, 20));
                                    INTError.DatEintragen("gelesen -: " + paraSpeicher[Index].GetBenutzerLevel());

                                    indexPSpeicher++;
                                    SendenWiederholung = 0;
                                    if (indexPSpeicher >= paraSpeicher.Count)
                                        ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                                    else
                                        ParaStart(Helpers.PARASTATUS.AllLesen, EnumFlowControl.ParaLesen_1, "");
                                    break;
                                }
                                INTError.DatEintragen("gelesen -: Level 0");
                                break;
                            }
                            break;
                        }
                        // In this state the end marker is ignored without logging.
                        if (GetKommando(byteExtra) == 255 && Helpers.GetValue1(byteExtra, 4) == 2003) break;
                        INTError.DatEintragen("XX nicht 46: " + Helpers.Message2string(byteExtra));
                        break;
                    // LESEN_P moves on to LESEN_S for any valid frame.
                    case Helpers.PARASTATUS.LESEN_P:
                        ParaStart(Helpers.PARASTATUS.LESEN_S, EnumFlowControl.ParaLesen_1, "");

                        break;
                    case Helpers.PARASTATUS.LESEN_S:
                        int i = 0; //für die definierung der Geräte
                        // Command 61 finds the parameter with this ID on the device at index 0 and
                        // sets its text to the fixed string. Each 61 reply, and each unrecognised
                        // frame, leads to the next LESEN_S request.
                        if (GetKommando(byteExtra) == 61)
                        {
                            // Title ParameterAntwort von P50er
                            Int64 ID = Helpers.GetValue1(byteExtra, 4);

                            foreach (var para in
                                mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(i).dAOParaRegister)
                                if (para.GetId() == ID)
                                {
                                    para.SetText("text string");
                                    break;
                                }
                        }
                        else if (GetKommando(byteExtra) == 255 && Helpers.GetValue1(byteExtra, 4) == 2003)
                        {
                            // The end marker switches to the user-level walk.
                            ParaStart(Helpers.PARASTATUS.AllLesen, EnumFlowControl.ParaLesen_1, "");
                            break;
                        }
                        else
                            INTError.DatEintragen("XX nicht 61: " + Helpers.Message2string(byteExtra));
                        ParaStart(Helpers.PARASTATUS.LESEN_S, EnumFlowControl.ParaLesen_1, "");
                        break;
                    case Helpers.PARASTATUS.SCHREIBEN:
                        // Command 50 confirms a write; it is acknowledged through MsgQuittung.
                        // KPDSchreiben_ParaSchreiben becomes KPDSchreiben_ParaFertig,
                        // KPDSchreiben_ParaError stays as it is, and anything else becomes
                        // ParaFertig.
                        if (GetKommando(byteExtra) == 50)
                        {
                            MsgQuittung(byteExtra);
                            SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                            ParaStart(Helpers.PARASTATUS.PARA, EnumFlowControl.ParaLesen_1, "");
                            if (FlowControl == EnumFlowControl.KPDSchreiben_ParaSchreiben)
                                FlowControl = EnumFlowControl.KPDSchreiben_ParaFertig;
                            else if (FlowControl == EnumFlowControl.KPDSchreiben_ParaError)
                                FlowControl = EnumFlowControl.KPDSchreiben_ParaError;
                            else
                                FlowControl = EnumFlowControl.ParaFertig;
                            break;
                        }
                        // Command 255 with any value other than 2007 is a write error: the value
                        // goes to LastError and FlowControl moves to the matching error state.
                        // Command 255 with 2007 falls through to the log line.
                        if (GetKommando(byteExtra) == 255 && Helpers.GetValue1(byteExtra, 4) != 2007)
                        {
                            SendenWiederholung = 0;
                            LastError = Helpers.GetValue1(byteExtra, 4);
                            if (FlowControl == EnumFlowControl.KPDSchreiben_ParaSchreiben)
                                FlowControl = EnumFlowControl.KPDSchreiben_ParaError;
                            else
                                FlowControl = EnumFlowControl.ParaError;
                            break;
                        }
                        INTError.DatEintragen("XX nicht 50: " + Helpers.Message2string(byteExtra));
                        break;
                    case Helpers.PARASTATUS.AllSchreiben:
                        // AllSchreiben: command 54 marks the whole write as done. Here every 255
                        // is an error, 2007 included.
                        if (GetKommando(byteExtra) == 54)
                        {
                            SendenWiederholung = 0; // Wieder aus "Warteschleife" nach Senden 
                            ParaStart(Helpers.PARASTATUS.PARA, EnumFlowControl.ParaLesen_1, "");
                            FlowControl = EnumFlowControl.ParaAllFertig;
                            break;
                        }
                        if (GetKommando(byteExtra) == 255)
                        {
                            SendenWiederholung = 0;
                            LastError = Helpers.GetValue1(byteExtra, 4);
                            FlowControl = EnumFlowControl.ParaError;
                        }
                        else
                            INTError.DatEintragen("XX nicht 54: " + Helpers.Message2string(byteExtra));
                        break;
                    case Helpers.PARASTATUS.QUITTUNG:
                        // QUITTUNG waits for command 51, then returns to PARA.
                        if (GetKommando(byteExtra) == 51)
                        {
                            ParaStart(Helpers.PARASTATUS.PARA, EnumFlowControl.ParaLesen_1, "");
                            break;
                        }
                        INTError.DatEintragen("XX nicht 51: " + Helpers.Message2string(byteExtra));
                        break;
                    case Helpers.PARASTATUS.UMSCHALTUNG4:
                        // UMSCHALTUNG4 waits for command 105 before going back to AUS.
                        if (GetKommando(byteExtra) != 105) break;
                        // Stellt die USB Schnittstelle wieder auf 4800 um
                        ParaStart(Helpers.PARASTATUS.AUS, EnumFlowControl.ParaLesen_4, "");
                        UInt32 u32_Baudrate = 4800;
                        DataCentral.comm.USBConnect(u32_Baudrate);
                        break;
                    // UM_AUS returns to AUS on any valid frame, sets 4800 baud and clears the
                    // retry count. ParameterStatus is set directly as well as through ParaStart.
                    case Helpers.PARASTATUS.UM_AUS:
                        ParameterStatus = Helpers.PARASTATUS.AUS;
                        ParaStart(Helpers.PARASTATUS.AUS, EnumFlowControl.ParaLesen_4, "");
                        UInt32 u32_Baudrate2 = 4800;
                        DataCentral.comm.USBConnect(u32_Baudrate2);
                        SendenWiederholung = 0;
                        break;
                    case Helpers.PARASTATUS.CLOSE_Para:
                        // CLOSE_Para waits for command 105. FlowControl is set after ParaStart so
                        // it stays WaitAufReset.
                        if (GetKommando(byteExtra) != 105) break;
                        ParaStart(Helpers.PARASTATUS.AUS, EnumFlowControl.WaitAufReset, "");
                        SetFlowControl(EnumFlowControl.WaitAufReset);
                        break;
                    case Helpers.PARASTATUS.AWAITTHEREADPASSWORT:
                        // Only a ParaLesen reply for PARA_Passwort counts. Its value at position 8
                        // becomes PASSWORT, PWResponse is set, and the machine goes idle with
                        // FlowControl Nothing. Any other frame is ignored without logging and the
                        // state is kept.
                        if (GetKommando(byteExtra) == (int)Helpers.KOMMANDO.ParaLesen && Helpers.GetValue1(byteExtra, 4) == (int)Parameter.PARA_Passwort)
                        {
                            PASSWORT = (int)Helpers.GetValue1(byteExtra, 8);
                            PWResponse = true;
                            SendenWiederholung = 0;
                            ParameterStatus = Helpers.PARASTATUS.AUS;
                            SetFlowControl(EnumFlowControl.Nothing);
                        }
                        break;
                    case Helpers.PARASTATUS.PARA_PW:
                        // The value at position 4 is compared with the stored PASSWORT.
                        // Convert.ToInt32 throws for values outside the int range, and the outer
                        // catch logs that. On a match only the three PW flow states continue; any
                        // other flow state leaves everything unchanged.
                        if (Convert.ToInt32(Helpers.GetValue1(byteExtra, 4)) == this.PASSWORT)
                        {
                            switch (this.GetFlowControl())
                            {
                                case EnumFlowControl.WaitAufPW:
                                    SetFlowControl(EnumFlowControl.WaitAufWritePara);
                                    ParaStart(Helpers.PARASTATUS.LESEN_W_ANZAHL, EnumFlowControl.WaitAufWritePara, ""); // parameter lesen anstossen: lesen anzahl parameter
                                    break;
                                case EnumFlowControl.KPDLesen_WaitAufPW:
                                    SetFlowControl(EnumFlowControl.KPDLesen_WaitAufPara);                  // FlowControl nur setzen
                                    ParaStart(Helpers.PARASTATUS.LESEN_W_ANZAHL, EnumFlowControl.KPDLesen_WaitAufPara, "");// parameter lesen anstossen: lesen anzahl parameter
                                    break;
                                case EnumFlowControl.KPDSchreiben_WaitAufPW:
                                    SetFlowControl(EnumFlowControl.KPDSchreiben_WaitAufPara); // FlowControl nur setzen
                                    ParaStart(Helpers.PARASTATUS.INIT, EnumFlowControl.KPDSchreiben_WaitAufPara, "");
                                    break;
                            }
                        }
                        else
                        {
                            // A mismatch reports ParaErrorPW, and no further request is started.
                            SetFlowControl(EnumFlowControl.ParaErrorPW);
                        }
                        break;

                }
            }
            catch(Exception e)
            {
                // Any exception that reaches here, such as a failed conversion, is logged and ends
                // the handling of this frame.
                INTError.ErrEintrag(TAG + ".ParaReceived", e);
            }
        }
        #endregion
    }
}
