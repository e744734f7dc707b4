/*
 * Drives a retrying, timer-based parameter session with a connected device. ParaStart sets
 * ParameterStatus to the requested stage, builds and sends the frame for that stage through
 * DataCentral.comm, and arms a countdown. OnParaTimerTick decrements that countdown. When it
 * reaches the trigger point, ParaTimer looks at the current ParameterStatus and either resends the
 * same stage or moves to a fallback stage, counting attempts in SendenWiederholung against
 * WIEDERHOLANZAHL. Progress through a read or write also shows up in the shared flow-control
 * value, which the stage handlers both read and set. DemoParameter fills the register list from
 * the demo database instead of talking to a device.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Entry point of the state machine, used by callers and also re-entered by ParaTimer on
        /// every retry. Stufe picks the frame to send and the follow-up status, and vonWo is used
        /// for the demo check and the log entry. sendCommando replaces the stored outgoing command
        /// only when it is non-empty. Every exception is caught and logged, so a failure part-way
        /// leaves ParameterStatus and the other fields as far as they were updated.
        /// </summary>
        public void ParaStart(Helpers.PARASTATUS Stufe, EnumFlowControl vonWo, string sendCommando)
        {
            string s1;
            try
            {
                // Both demo flows skip the device protocol entirely, including the status update
                // and timer arming below, and only load registers from the demo database.
                if (vonWo == EnumFlowControl.ParaDemoDaten || vonWo == EnumFlowControl.ParaDemoDatenPDF)
                {
                    DemoParameter();

                }
                else
                {
                    INTError.DatEintragen("PARA -: " + Stufe.ToString() + " von " + vonWo.ToString());
                    // ParameterStatus is set to the requested stage first, and several cases below
                    // overwrite it with the stage the next timer expiry should handle.
                    ParameterStatus = Stufe;
                    // Retries from ParaTimer pass "", so the command stored by the first call
                    // stays in sendeCommando and the SCHREIBEN and AllSchreiben resends repeat it
                    // unchanged. A null argument throws here, after ParameterStatus has already
                    // changed, and only reaches the catch block.
                    if (sendCommando.Length > 0)
                    {
                        sendeCommando = sendCommando;
                    }
                    // Stages not listed fall to the default case, which only switches the status
                    // to UMSCHALTUNG4 without sending anything.
                    switch (Stufe)
                    {
                        case Helpers.PARASTATUS.PARA:
                            break;
                        case Helpers.PARASTATUS.NOQUITTUNG:
                            break;
                        case Helpers.PARASTATUS.AUS:

                            // RunParaTimer sets the countdown to 50 and restarts the dispatcher
                            // with a 300 ms interval. The StartParaTimer call at the end of this
                            // case raises the countdown again so that a ParaTimer run follows.
                            RunParaTimer(300);
                            // After a finished reset, the prefix, start payload and check part are
                            // chosen from the access level. If the level matches none of the three
                            // branches, the values from the previous session are kept.
                            if (GetFlowControl() == EnumFlowControl.ResetFertig)
                            {
                                if (ccAccessLevel == EnumAppAccessLevel.OEM)
                                {
                                    KENNUNG = "O";
                                    STARTPARA = "63A801BDB2";
                                    PRUEFPARA = "C3";
                                }
                                // This level and the Updater level below load identical values, so
                                // they open the session the same way.
                                if (ccAccessLevel == EnumAppAccessLevel.Rentadex)
                                {
                                    KENNUNG = "K";
                                    STARTPARA = "63A149CD69";
                                    PRUEFPARA = "C2";
                                }
                                if (ccAccessLevel == EnumAppAccessLevel.Updater)
                                {
                                    KENNUNG = "K";
                                    STARTPARA = "63A149CD69";
                                    PRUEFPARA = "C2";
                                }
                                // A ResetRequestFunction of zero continues with a parameter change
                                // and any other value continues with an install. Either way the
                                // status becomes START, so the first timer expiry sends the start
                                // frame.
                                if (ResetRequestFunction == 0)
                                {
                                    SetFlowControl(EnumFlowControl.WaitAufParaWechsel);
                                }
                                else
                                {
                                    SetFlowControl(EnumFlowControl.WaitAufInstall);
                                }
                                ParameterStatus = Helpers.PARASTATUS.START;
                            }
                            else if (GetFlowControl() == EnumFlowControl.WaitAufReset)
                            {
                                // Blocks the calling thread for one second before switching to
                                // CLOSE_Para. The close frame itself is only sent when ParaTimer
                                // handles CLOSE_Para and calls back into this case.
                                Task.Delay(1000).Wait();
                                ParameterStatus = Helpers.PARASTATUS.CLOSE_Para;

                            }
                            else
                            {
                                // ParaPDFFertig is kept so that a finished PDF read stays visible
                                // to whoever is waiting on it. Every other flow value is cleared
                                // to Nothing.
                                if (GetFlowControl() != EnumFlowControl.ParaPDFFertig)
                                {
                                    SetFlowControl(EnumFlowControl.Nothing);
                                }
                            }
                            // Arms the retry countdown even in the plain shutdown branch.
                            // ParaTimer does nothing for the AUS status, so the countdown then
                            // just runs out.
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.RESET:
                            // Switches the prefix, start payload and check part to the "E" set.
                            // The status is then set to UMSCHALTUNG4, so the next expiry runs the
                            // closing-frame retry path in ParaTimer.
                            RunParaTimer(100);
                            KENNUNG = "E";
                            STARTPARA = "6351E77D6E";
                            PRUEFPARA = "BF";
                            SetFlowControl(EnumFlowControl.WaitAufReset);
                            StartParaTimer(WIEDERHOLZEIT);
                            ParameterStatus = Helpers.PARASTATUS.UMSCHALTUNG4;
                            break;
                        case Helpers.PARASTATUS.SET_ENDUSERLVL:
                            // Loads the same "E" set as RESET but sends nothing now. Because the
                            // status is START, the first timer expiry sends the start frame built
                            // from these values.
                            RunParaTimer(100);
                            KENNUNG = "E";
                            STARTPARA = "6351E77D6E";
                            PRUEFPARA = "BF";
                            ParameterStatus = Helpers.PARASTATUS.START;
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.INIT:
                        case Helpers.PARASTATUS.Aktiv_Updater:         // der Updater startet die Parametrierung wie INI_PARAIN
                        case Helpers.PARASTATUS.Aktiv_Upadter_Info:
                            // These three stages send the start frame at once, using whatever
                            // prefix, payload and check part are currently set. They then wait in
                            // START, so ParaTimer resends the frame until a reply changes the
                            // status.
                            RunParaTimer(100);
                            DataCentral.comm.sendDataAsync(KENNUNG + STARTPARA + PRUEFPARA);
                            StartParaTimer(WIEDERHOLZEIT);
                            ParameterStatus = Helpers.PARASTATUS.START;
                            break;
                        case Helpers.PARASTATUS.START:
                            // Frame is the prefix, start payload and check part joined with no
                            // further completion step, unlike the stages that use
                            // CompleteSendString.
                            DataCentral.comm.sendDataAsync(KENNUNG + STARTPARA + PRUEFPARA);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.E_START:
                            // Sends nothing and only rearms the countdown. On the next expiry
                            // ParaTimer moves on to UMSCHALTUNG5.
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.UMSCHALTUNG5:

                            // Same prefix and start payload as START, but without the check part
                            // and passed through CompleteSendString instead. The buffered
                            // parameter list and its count are discarded so the next read starts
                            // empty.
                            s1 = KENNUNG + STARTPARA;
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            paraSpeicher = null;
                            AnzahlParaSpeicher = 0;
                            break;
                        case Helpers.PARASTATUS.LESEN_R_ANZAHL:
                            AnzahlParaSpeicher = 0;
                            // Command frames have the form prefix + two hex digits + payload. With
                            // KENNUNG "K", 0x2D formats as "2D", so the string before completion
                            // is "K2D00000000". LESEN_R, LESEN_W_ANZAHL and LESEN_W differ only in
                            // the command byte and in whether the count is reset.
                            s1 = KENNUNG + string.Format("{0:X2}", 0x2D) + "00000000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.LESEN_R:
                            s1 = KENNUNG + string.Format("{0:X2}", 0x2E) + "00000000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.LESEN_W_ANZAHL:
                            AnzahlParaSpeicher = 0;
                            s1 = KENNUNG + string.Format("{0:X2}", 0x2F) + "00000000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.LESEN_W:
                            s1 = KENNUNG + string.Format("{0:X2}", 0x30) + "00000000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.PROZESSOR_LOESCHEN:
                            // Unlike the read commands, this one carries only four zero digits of
                            // payload.
                            s1 = KENNUNG + string.Format("{0:X2}", 0xAB) + "0000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.LESEN_P:
                            {
                                // Counts the leading non-null entries of paraSpeicher and stops at
                                // the first null. For example, [a, b, null, d] gives
                                // AnzahlParaSpeicher = 2.
                                int j = 0;
                                if (paraSpeicher != null)
                                {
                                    // Blödsinn aber gern probiert
                                    for (int i = 0; i < paraSpeicher.Count; i++)
                                    {
                                        if (paraSpeicher[i] == null)
                                        {
                                            break;
                                        }
                                        j++;
                                    }
                                }
                                AnzahlParaSpeicher = j;
                            }
                            {
                                int j = 0;
                                // The array on device 0 takes every slot of paraSpeicher, nulls
                                // included, so its length can be larger than AnzahlParaSpeicher.
                                // In the [a, b, null, d] example the array has length 4, slot 2
                                // stays null and d gets index 3.
                                mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister = new DAOParaRegister[paraSpeicher != null ? paraSpeicher.Count : 0];
                                if (paraSpeicher != null)
                                {
                                    for (int i = 0; i < paraSpeicher.Count; i++)
                                    {
                                        mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister[i] = paraSpeicher[i];
                                        if (paraSpeicher[i] == null)
                                        {
                                            INTError.DatEintragen(TAG + ".TimerRun lesespeicher[" + i.ToString() + "] ist null");
                                            // Logs each null slot and caps the usable count at its
                                            // position, so the count never reaches past the first
                                            // gap.
                                            AnzahlParaSpeicher = Math.Min(AnzahlParaSpeicher, i);
                                        }
                                        else
                                        {
                                            mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister[i].SetIndex(i);
                                        }
                                    }
                                }
                            }
                            // Resets the read cursor for the next walk over the list.
                            // DemoParameter also only reloads when this is zero.
                            indexPSpeicher = 0;
                            // The three waiting flows are marked as finished. Any other flow
                            // continues straight into reading the next block through LESEN_S.
                            if (mDataCentral.cC.GetFlowControl() == EnumFlowControl.WaitAufPara || mDataCentral.cC.GetFlowControl() == EnumFlowControl.WaitAufWritePara)
                            {
                                mDataCentral.cC.SetFlowControl(EnumFlowControl.ParaFertig);
                            }
                            else if (mDataCentral.cC.GetFlowControl() == EnumFlowControl.WaitAufParaErw)
                            {
                                mDataCentral.cC.SetFlowControl(EnumFlowControl.ParaFertigErw);
                            }
                            else if (mDataCentral.cC.GetFlowControl() == EnumFlowControl.KPDLesen_WaitAufPara)
                            {
                                mDataCentral.cC.SetFlowControl(EnumFlowControl.KPDLesen_ParaFertig);
                            }
                            else
                            {
                                ParaStart(Helpers.PARASTATUS.LESEN_S, EnumFlowControl.ParaLesen_1, "");
                            }
                            break;
                        case Helpers.PARASTATUS.LESEN_S:
                            // GetNextStrID returns -1 when there is no further address to read for
                            // the current device. Otherwise it returns the address to request
                            // next.
                            int AdresseS = GetNextStrID(mDataCentral.GetActualDevice());
                            // With nothing left, the waiting flow is turned into its matching
                            // finished state and the code chains into PARA_START.
                            // KPDSchreiben_WaitAufPara is left alone, and an unknown flow falls
                            // back to WaitAufPDF and UM_AUS.
                            if (AdresseS == -1)
                            {
                                if (GetFlowControl() == EnumFlowControl.ParaFertig)
                                {
                                    SetFlowControl(EnumFlowControl.ParaFertig);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.WaitAufParaPDF)
                                {
                                    SetFlowControl(EnumFlowControl.ParaPDFFertig);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.WaitAufParaAI)
                                {
                                    SetFlowControl(EnumFlowControl.ParaAIFertig);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.WaitAufPara || GetFlowControl() == EnumFlowControl.WaitAufWritePara)
                                {
                                    SetFlowControl(EnumFlowControl.ParaFertig);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.WaitAufInstall)
                                {
                                    SetFlowControl(EnumFlowControl.InstallFertig);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.KPDSchreiben_WaitAufPara)
                                {
                                    // Nix tun! Von Schreiben wurde das genutzt
                                }
                                else if (GetFlowControl() == EnumFlowControl.KPDLesen_WaitAufPara)
                                {
                                    SetFlowControl(EnumFlowControl.KPDLesen_ParaFertig);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.WaitAufParaErw)
                                {
                                    SetFlowControl(EnumFlowControl.ParaFertigErw);
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.ParaFertigErw)
                                {
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else if (GetFlowControl() == EnumFlowControl.KPDLesen_ParaFertig)
                                {
                                    ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                                }
                                else
                                {
                                    // The fallback ends the session with UM_AUS, which sends the
                                    // closing frame once and does not arm a retry.
                                    SetFlowControl(EnumFlowControl.WaitAufPDF);
                                    ParaStart(Helpers.PARASTATUS.UM_AUS, EnumFlowControl.ParaLesen_1, "");
                                }
                            }
                            else
                            {
                                // Address request: prefix + "3D" + the address as four hex digits
                                // + "0000". For example, address 18 gives "K3D00120000" when
                                // KENNUNG is "K".
                                s1 = KENNUNG + "3D";
                                s1 = s1 + string.Format("{0:X4}", AdresseS) + "0000";
                                s1 = CompleteSendString(s1);
                                DataCentral.comm.sendDataAsync(s1);
                                StartParaTimer(WIEDERHOLZEIT);
                            }
                            break;
                        case Helpers.PARASTATUS.AllLesen:
                            // Walks paraSpeicher at indexPSpeicher. The cursor is advanced here
                            // only for entries with id 0, and by ParaTimer once retries run out.
                            // Reaching a null entry or the end of the list finishes the walk
                            // through LESEN_P.
                            if (paraSpeicher[indexPSpeicher] != null)
                            {
                                int ziel = paraSpeicher[indexPSpeicher].GetId();
                                if (ziel != 0)
                                {
                                    s1 = KENNUNG + string.Format("{0:X2}", 0x37) + string.Format("{0:X4}", ziel) + "0000";
                                    s1 = CompleteSendString(s1);
                                    DataCentral.comm.sendDataAsync(s1);
                                }
                                else // Konktroll-Adresse
                                {
                                    // An entry with id 0 is skipped without sending. If that was
                                    // the last entry, the list is handed over through LESEN_P.
                                    indexPSpeicher++;
                                    if (indexPSpeicher >= paraSpeicher.Count) // Im schlimmsten Falle ist kein Para gesetzt
                                    {
                                        ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                                    }
                                }
                            }
                            else
                            {
                                ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                            }
                            // This runs after any nested ParaStart call above, so it overwrites
                            // the countdown that call may have set with 100 + 50.
                            StartParaTimer(100);
                            break;
                        case Helpers.PARASTATUS.LESEN_USERLVL:
                            // Same cursor walk as AllLesen, but it sends a different request built
                            // without a trailing payload.
                            if (paraSpeicher[indexPSpeicher] != null)
                            {
                                int ZielAdrLU = paraSpeicher[indexPSpeicher].GetId();
                                if (ZielAdrLU != 0)
                                {
                                    s1 = KENNUNG + string.Format("{0:X2}", 0x19F) + string.Format("{0:X4}", ZielAdrLU);
                                    s1 = CompleteSendString(s1);
                                    DataCentral.comm.sendDataAsync(s1);
                                }
                                else // Konktroll-Adresse
                                {
                                    indexPSpeicher++;
                                    if (indexPSpeicher >= paraSpeicher.Count) // Im schlimmsten Falle ist kein Para gesetzt
                                    {
                                        ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                                    }
                                }
                            }
                            else
                            {
                                ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaLesen_1, "");
                            }
                            StartParaTimer(100);
                            break;
                        case Helpers.PARASTATUS.PARA_START:
                            // Sends the same command as LESEN_R_ANZAHL but keeps
                            // AnzahlParaSpeicher and uses a 100-tick countdown. ParaTimer resends
                            // PARA_START on every expiry with no attempt limit.
                            s1 = KENNUNG + string.Format("{0:X2}", 0x2D) + "00000000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(100);
                            break;
                        case Helpers.PARASTATUS.SCHREIBEN:
                            // Resends the command stored at the first call. ParaTimer gives up
                            // after WIEDERHOLANZAHL attempts and reports ParaError.
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.AllSchreiben:
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.QUITTUNG:
                            // Builds the acknowledgement from characters 3 to 9 of the previous
                            // sendeCommando and stores the result back into it. That string needs
                            // at least ten characters, otherwise Substring throws and the
                            // exception is only logged. With a one-character KENNUNG, "33" fills
                            // positions 1 and 2, so a retry copies the same seven characters
                            // again, as long as CompleteSendString leaves the first ten characters
                            // unchanged.
                            sendeCommando = KENNUNG + string.Format("{0:X2}", 0x33) + sendeCommando.Substring(3, 7);
                            sendeCommando += "0000";
                            sendeCommando = CompleteSendString(sendeCommando);
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.UMSCHALTUNG4:
                            // Closing frame with a fixed payload. The flow is marked as aborted
                            // unless a finished PDF read has to be kept.
                            s1 = KENNUNG + "6969696969";
                            if (GetFlowControl() != EnumFlowControl.ParaPDFFertig)
                            {
                                SetFlowControl(EnumFlowControl.ParaAbbruch);
                            }
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            DataCentral.comm.sendDataAsync(s1); // gegen timing-Problem
                            StartParaTimer(WIEDERHOLZEIT);

                            // Serial USB links that are not already at 4800 baud are reconnected
                            // at 4800. BLE, demo connections and links already at 4800 are left
                            // untouched.
                            if (mDataCentral.GetConnectTyp() == EnumConnectTyp.ConnectBLE || mDataCentral.GetConnectTyp() == EnumConnectTyp.ConnectDemo || DataCentral.comm.GetBaudRate() == 4800)
                            {

                            }
                            else
                            {
                                DataCentral.comm.USBConnect(4800);
                            }
                            break;
                        case Helpers.PARASTATUS.UM_AUS:
                            s1 = KENNUNG + "6969696969";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            // The status becomes AUS right away and no countdown is armed, so a
                            // timer that is still running triggers no further ParaTimer work.
                            ParameterStatus = Helpers.PARASTATUS.AUS;
                            if (mDataCentral.GetConnectTyp() == EnumConnectTyp.ConnectBLE || mDataCentral.GetConnectTyp() == EnumConnectTyp.ConnectDemo || DataCentral.comm.GetBaudRate() == 4800)
                            {

                            }
                            else
                            {
                                DataCentral.comm.USBConnect(4800);
                            }
                            break;
                        case Helpers.PARASTATUS.CLOSE_Para:
                            // Sends the closing frame once without arming the countdown. The
                            // repeat comes from ParaTimer's CLOSE_Para case, which calls AUS while
                            // the flow is WaitAufReset.
                            s1 = KENNUNG + "6969696969";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            break;
                        case Helpers.PARASTATUS.DatenAnfordern:
                            // Fixed request string that does not use the current KENNUNG.
                            s1 = "E3C00000000";
                            s1 = CompleteSendString(s1);
                            DataCentral.comm.sendDataAsync(s1);
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.AWAITTHEREADPASSWORT:
                            sendLiveCommand(Helpers.KOMMANDO.ParaLesen, (int)Parameter.PARA_Passwort, 0); // die Antwort beendet READPASSWORT
                            StartParaTimer(WIEDERHOLZEIT);
                            break;
                        case Helpers.PARASTATUS.PARA_PW:
                            // Password frame: prefix + "2A" + PASSWORT as four hex digits +
                            // "0000". For example, a PASSWORT of 10 gives "000A". The result is
                            // stored in sendeCommando, so later SCHREIBEN resends would repeat it.
                            sendeCommando = KENNUNG + string.Format("{0:X2}", 0x2A);
                            sendeCommando = sendeCommando + string.Format("{0:X4}", PASSWORT) + string.Format("{0:X4}", 0x0000);
                            sendeCommando = CompleteSendString(sendeCommando);
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartParaTimer(WIEDERHOLZEIT);

                            break;
                        default:
                            ParameterStatus = Helpers.PARASTATUS.UMSCHALTUNG4;
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                // Every failure inside a stage is logged and swallowed, so callers never see an
                // exception from this method.
                INTError.ErrEintrag(TAG + ".ParaStart", e);
            }
        }
        /// <summary>
        /// Starts the dispatcher with the given interval and sets the countdown to 50. The
        /// countdown has to be raised afterwards by StartParaTimer, otherwise it runs from 50 to 0
        /// without ParaTimer ever being called.
        /// </summary>
        public void RunParaTimer(long Zeit)
        {
            try
            {

                timerParaInMilisekunden = 50;
                // timers is raised on each start and lowered in OnParaTimerTick when a countdown
                // runs out.
                timers++;
                ParaDispatcherTimer.Interval = TimeSpan.FromMilliseconds(Zeit);
                ParaDispatcherTimer.Start();
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".RunTimer", e);
            }
        }

        /// <summary>
        /// Arms the countdown with Zeit + 50. The extra 50 ticks let OnParaTimerTick call ParaTimer
        /// when the count reaches exactly 50, and then let the timer stop after 50 more ticks if
        /// nothing rearms it.
        /// </summary>
        public void StartParaTimer(int Zeit)
        {
            try
            {
                // A countdown of zero means the timer has stopped, so it is restarted with a 100
                // ms interval. RunParaTimer resets the countdown to 50, which is why the value is
                // set again on the line below, after the restart.
                if (timerParaInMilisekunden == 0)
                {
                    timerParaInMilisekunden = Zeit + 50;
                    RunParaTimer(100);
                }

                timerParaInMilisekunden = Zeit + 50;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".StartTimer", e);
            }

        }

        /// <summary>
        /// Tick handler for the countdown. It returns false once the countdown is used up and true
        /// otherwise.
        /// </summary>
        private bool OnParaTimerTick()
        {
            isRunning_ParaTimer = true;
            try
            {
                // Pre-decrement plus an equality test calls ParaTimer exactly once per arming.
                // Example: StartParaTimer(100) sets 150, and the 100th tick brings it to 50. A
                // Zeit of 0 sets 50, the first tick gives 49, and ParaTimer is never called.
                if (--timerParaInMilisekunden == 50)
                {
                    ParaTimer();
                }

                // The count of running timers is lowered only when the countdown reaches zero.
                // Rearming within the last 50 ticks keeps the same run alive.
                if (timerParaInMilisekunden <= 0)
                {
                    timers--;
                    isRunning_ParaTimer = false;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".OnTimerTick", e);
            }

            return isRunning_ParaTimer;

        }

        /// <summary>
        /// Retry and fallback logic run on each countdown expiry, keyed on ParameterStatus. The
        /// attempt counter is shared by all stages and is reset only when a stage gives up.
        /// </summary>
        private void ParaTimer()
        {
            try
            {
                INTError.DatEintragen("Timer -: " + DateTime.Now.ToString() + " " + ParameterStatus.ToString());
                switch (ParameterStatus)
                {
                    case Helpers.PARASTATUS.START:
                        {
                            // Each expiry raises the attempt counter and resends while it is still
                            // below WIEDERHOLANZAHL. With WIEDERHOLANZAHL 3, START is sent at the
                            // first call, again at expiries 1 and 2, and expiry 3 resets the
                            // counter and moves to E_START.
                            if (++SendenWiederholung < WIEDERHOLANZAHL)
                            {
                                ParaStart(Helpers.PARASTATUS.START, EnumFlowControl.ParaTimer, "");
                            }
                            else
                            {
                                SendenWiederholung = 0;
                                ParaStart(Helpers.PARASTATUS.E_START, EnumFlowControl.ParaTimer, "");
                            }
                            break;
                        }
                    case Helpers.PARASTATUS.E_START:
                        {
                            // The counter is not reset when moving on to UMSCHALTUNG5. With
                            // WIEDERHOLANZAHL 3, E_START leaves it at 1, so UMSCHALTUNG5 gets one
                            // resend at 2 before falling back to UMSCHALTUNG4 at 3.
                            if (++SendenWiederholung < WIEDERHOLANZAHL)
                            {
                                ParaStart(Helpers.PARASTATUS.UMSCHALTUNG5, EnumFlowControl.ParaTimer, "");
                            }
                            else
                            {
                                SendenWiederholung = 0;
                                ParaStart(Helpers.PARASTATUS.UMSCHALTUNG4, EnumFlowControl.ParaAbbruch, "");
                            }
                            break;
                        }
                    case Helpers.PARASTATUS.UMSCHALTUNG5:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.UMSCHALTUNG5, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            ParaStart(Helpers.PARASTATUS.UMSCHALTUNG4, EnumFlowControl.ParaTimer, "");
                        }
                        break;
                    // When the attempts run out for the read-count command, it tries the
                    // write-count command. When that also runs out, the session is closed through
                    // UMSCHALTUNG4.
                    case Helpers.PARASTATUS.LESEN_R_ANZAHL:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.LESEN_R_ANZAHL, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            ParaStart(Helpers.PARASTATUS.LESEN_W_ANZAHL, EnumFlowControl.ParaTimer, "");
                        }

                        break;
                    // These stages resend on every expiry with no attempt limit.
                    case Helpers.PARASTATUS.LESEN_R:
                        ParaStart(Helpers.PARASTATUS.LESEN_R, EnumFlowControl.ParaTimer, "");
                        break;
                    case Helpers.PARASTATUS.LESEN_W_ANZAHL:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.LESEN_W_ANZAHL, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            ParaStart(Helpers.PARASTATUS.UMSCHALTUNG4, EnumFlowControl.ParaTimer, "");
                        }

                        break;
                    case Helpers.PARASTATUS.LESEN_W:
                        ParaStart(Helpers.PARASTATUS.LESEN_W, EnumFlowControl.ParaTimer, "");
                        break;
                    case Helpers.PARASTATUS.LESEN_S:
                        ParaStart(Helpers.PARASTATUS.LESEN_S, EnumFlowControl.ParaTimer, "");
                        break;
                    case Helpers.PARASTATUS.AllLesen:
                        // This test uses >, not <, and the counter is not reset in this case. Once
                        // it passes WIEDERHOLANZAHL, every later expiry moves the cursor on by one
                        // entry before the request is sent again.
                        if (++SendenWiederholung > WIEDERHOLANZAHL)
                        {
                            indexPSpeicher++;
                        }
                        ParaStart(Helpers.PARASTATUS.AllLesen, EnumFlowControl.ParaTimer, "");
                        break;
                    case Helpers.PARASTATUS.LESEN_USERLVL:
                        if (++SendenWiederholung > WIEDERHOLANZAHL)
                        {
                            indexPSpeicher++;
                        }
                        ParaStart(Helpers.PARASTATUS.LESEN_USERLVL, EnumFlowControl.ParaTimer, "");
                        break;
                    case Helpers.PARASTATUS.LESEN_P:
                        ParaStart(Helpers.PARASTATUS.LESEN_P, EnumFlowControl.ParaTimer, "");
                        break;
                    // Resends PARA_START with no attempt limit, passing ParaLesen_1 instead of
                    // ParaTimer as the origin.
                    case Helpers.PARASTATUS.PARA_START:
                        ParaStart(Helpers.PARASTATUS.PARA_START, EnumFlowControl.ParaLesen_1, "");
                        break;
                    case Helpers.PARASTATUS.SCHREIBEN:
                        // A write with no reply after WIEDERHOLANZAHL attempts sets LastError to
                        // 9001 and sets the flow to ParaError directly, bypassing SetFlowControl.
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.SCHREIBEN, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            LastError = 9001;
                            FlowControl = EnumFlowControl.ParaError;
                        }
                        break;
                    case Helpers.PARASTATUS.AllSchreiben:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.AllSchreiben, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            LastError = 9001;
                            FlowControl = EnumFlowControl.ParaError;
                        }
                        break;
                    // When the acknowledgement retries run out, the status moves to NOQUITTUNG,
                    // which sends nothing and arms no countdown.
                    case Helpers.PARASTATUS.QUITTUNG:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.QUITTUNG, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            ParaStart(Helpers.PARASTATUS.NOQUITTUNG, EnumFlowControl.ParaTimer, "");
                        }
                        break;
                    // Each retry marks the flow as aborted again unless a finished PDF read has to
                    // be kept. When the attempts run out, the session is shut down through AUS.
                    case Helpers.PARASTATUS.UMSCHALTUNG4:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            if (GetFlowControl() != EnumFlowControl.ParaPDFFertig)
                            {
                                SetFlowControl(EnumFlowControl.ParaAbbruch);
                            }
                            ParaStart(Helpers.PARASTATUS.UMSCHALTUNG4, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            ParaStart(Helpers.PARASTATUS.AUS, EnumFlowControl.ParaTimer, "");
                        }
                        break;
                    // Calls AUS with WaitAufReset as the origin while attempts remain. When they
                    // run out, the flow is set to ResetFertig directly.
                    case Helpers.PARASTATUS.CLOSE_Para:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.AUS, EnumFlowControl.WaitAufReset, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            FlowControl = EnumFlowControl.ResetFertig;
                        }
                        break;
                    // Finishes shutdown without resending. It also resets the shared attempt
                    // counter.
                    case Helpers.PARASTATUS.UM_AUS:
                        ParameterStatus = Helpers.PARASTATUS.AUS;
                        SendenWiederholung = 0;
                        break;
                    case Helpers.PARASTATUS.PARA_PW:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.PARA_PW, EnumFlowControl.ParaPasswort, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            FlowControl = EnumFlowControl.ParaError;
                        }
                        break;
                    // The live password read is repeated until a reply ends this status. After
                    // WIEDERHOLANZAHL attempts the session is switched off and the flow reports
                    // READPASSWORTCANCELED.
                    case Helpers.PARASTATUS.AWAITTHEREADPASSWORT:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            ParaStart(Helpers.PARASTATUS.AWAITTHEREADPASSWORT, EnumFlowControl.ParaTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            ParameterStatus = Helpers.PARASTATUS.AUS;
                            FlowControl = EnumFlowControl.READPASSWORTCANCELED;
                        }
                        break;
                    case Helpers.PARASTATUS.AUS:
                        break;
                    case Helpers.PARASTATUS.PARA:
                        break;
                    case Helpers.PARASTATUS.NOQUITTUNG:
                        break;
                    default:

                        // Any status without its own case is forced to AUS, so later expiries do
                        // nothing.
                        ParameterStatus = Helpers.PARASTATUS.AUS;
                        break;
                }
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".ParaTimer", e);
            }
        }
        /// <summary>
        /// Fills the register list of device 0 from the demo parameters that belong to the current
        /// device's article number. The status is then set to START.
        /// </summary>
        private void DemoParameter()
        {
            try
            {
                // The load only runs while the cursor is zero. Afterwards indexPSpeicher equals
                // the number of demo entries, so repeated calls do not reload until LESEN_P resets
                // the cursor.
                if (indexPSpeicher == 0)
                {
                    // The demo lookup uses the article number of the currently selected device,
                    // while the registers are written to the device at index 0.
                    DAODeviceSimpleNew pGeraet = mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(mDataCentral.GetActualDevice());
                    DAODemoDeviceList daodemoList = mDataCentral.diagnosticDB.SelectScannedDemoDevice(pGeraet.ArticleNr);
                    var pListe = mDataCentral.diagnosticDB.GetDemoPara(daodemoList.DemoGeraete_ID);
                    DAODeviceSimpleNew dAODevice = mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0);
                    dAODevice.dAOParaRegister = new DAOParaRegister[pListe.Count];
                    foreach (DAODemoPara daoDemos in pListe)
                    {
                        string s = daoDemos.Wert;
                        dAODevice.dAOParaRegister[indexPSpeicher] = new DAOParaRegister(s, mDataCentral.diagnosticDB);
                        bool isAenderbar = false;
                        // Only entries whose Befehl is "30" are marked as changeable, and all
                        // others are read-only.
                        if (daoDemos.Befehl == "30")
                        {
                            isAenderbar = true;
                        }
                        dAODevice.dAOParaRegister[indexPSpeicher].SetIsAenderbar(isAenderbar);
                        dAODevice.dAOParaRegister[indexPSpeicher].SetIndex(indexPSpeicher);
                        // indexPSpeicher doubles as the write position, so each entry's index
                        // equals its position in pListe.
                        indexPSpeicher++;
                    }
                }
                // Sets the status to START without sending a frame or arming a countdown.
                ParameterStatus = Helpers.PARASTATUS.START;

            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".DemoParameter", e);
            }
        }

    }
}
