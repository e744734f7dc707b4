/*
 * Drives three timer-backed request state machines over DataCentral.comm: a PYF report read that
 * can fall back to activating or deactivating a datapoint, an IM download that IMReceived advances
 * from parameter reads to per-area data reads, and a clock synchronisation. The *Start methods
 * record the new status, build a hex command string after KENNUNG, send it and re-arm a tick
 * countdown. When a countdown reaches 50 without a reply, the matching *Timer method resends or
 * moves to a fallback status. All three machines share sendeCommando and the retry counter
 * SendenWiederholung, so retries in one change the count seen by the others. PYFTimer and the
 * three-argument PYFStart act only while ParameterStatus is AUS.
 */
using System;
using Microsoft.Maui.Dispatching;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;
using static XamarinDatalayerPCL.Misc.Helpers;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Arms the PYF countdown with Zeit + 50 ticks, so PYFTimer runs after Zeit ticks, when the
        /// counter drops to 50. If the countdown is idle (0), the dispatcher timer is started first
        /// at 100 ms per tick. For example, Zeit = 20 gives 70, and PYFTimer fires about two
        /// seconds later. Calling it again while it is counting only resets the counter, which is
        /// how each resend extends the timeout.
        /// </summary>
        public void StartPYFTimer(int Zeit)
        {
            try
            {
                if (timerPYFInMilisekunden == 0)
                {
                    timerPYFInMilisekunden = Zeit + 50;        // +50 ensures that PYFTimer gets executed  
                    RunPYFTimer(100);
                }
                // This also runs after RunPYFTimer and overwrites the 50 that RunPYFTimer sets, so
                // the counter always ends at Zeit + 50.
                timerPYFInMilisekunden = Zeit + 50;// +50 ensures that PYFTimer gets executed  
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".StartPYFTimer", ex);
            }
        }

        /// <summary>
        /// Sets the dispatcher tick interval to Zeit milliseconds and starts the timer with the
        /// counter at 50. Called alone, the first tick drops the counter to 49, so PYFTimer is not
        /// reached and the countdown simply runs out after 50 ticks. Callers follow it with
        /// StartPYFTimer to schedule a timeout.
        /// </summary>
        public void RunPYFTimer(long Zeit)
        {
            try
            {
                timerPYFInMilisekunden = 50;        // +50 ensures that PYFTimer gets executed  

                PYFDispatcherTimer.Interval = TimeSpan.FromMilliseconds(Zeit);
                PYFDispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RunPYFTimer", ex);
            }
        }

        /// <summary>
        /// called from inside PYFTimer
        /// </summary>
        private bool OnPYFTimerTick()
        {
            // Handles one dispatcher tick: it decrements the countdown and runs PYFTimer only on
            // the tick that lands exactly on 50. The return value reports whether ticks remain. It
            // turns false once the counter reaches 0, which is 50 ticks after the timeout action
            // unless StartPYFTimer re-arms it.
            isRunning_PYFTimer = true;
            try
            {
                if (--timerPYFInMilisekunden == 50)        // = 50  
                {
                    PYFTimer();
                }

                if (timerPYFInMilisekunden <= 0)
                {
                    isRunning_PYFTimer = false;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnPYFTimerTick", ex);
            }
            return isRunning_PYFTimer;
        }

        /// <summary>
        /// called from inside Timer
        /// </summary>
        private void PYFTimer()
        {
            // Timeout handler for the PYF machine, where the current status is the step that got
            // no reply. Request steps are resent until SendenWiederholung reaches
            // WIEDERHOLANZAHL_PYF. After that, START falls back to AUS, while the datapoint and
            // read steps fall to ERROR and set FlowControl to PYFError.
            try
            {

                if (ParameterStatus == PARASTATUS.AUS)
                {
                    INTError.DatEintragen("PYFTimer -: " + PYFStatus.ToString() + " " + DateTime.Now.ToString());

                    switch (PYFStatus)
                    {
                        case PYFSTATUS.AUS:
                            break;

                        case PYFSTATUS.START:
                            // The pre-increment counts this timeout as one retry. With a limit of
                            // 3 and the counter cleared to 0 by the last step change, two resends
                            // happen and the third timeout takes the else branch.
                            if (++SendenWiederholung < WIEDERHOLANZAHL_PYF)
                            {
                                PYFStart(PYFSTATUS.START, GetFlowControl(), "");
                            }
                            else
                            {
                                SendenWiederholung = 0;
                                // Without an active device the status stays START, nothing is sent
                                // and the countdown is not re-armed.
                                if (mDataCentral.daoFactory.GetAktivesDAOGeraetSimple() != null)
                                {
                                    mDataCentral.daoFactory.GetAktivesDAOGeraetSimple().IsErwFehlerspeicher = false;
                                    // PYFStart with AUS only records the status; it sends nothing
                                    // and does not re-arm the timer.
                                    PYFStart(PYFSTATUS.AUS, GetFlowControl(), "");
                                    FlowControl = EnumFlowControl.Nothing;
                                }
                            }
                            break;

                        case PYFSTATUS.DEACTIVATE_DP:
                            if (++SendenWiederholung < WIEDERHOLANZAHL_PYF)
                            {
                                PYFStart(PYFSTATUS.DEACTIVATE_DP, GetFlowControl(), "");
                            }
                            else
                            {
                                SendenWiederholung = 0;
                                // ERROR sends the activate-datapoint command only when dAOPYF
                                // reports a read in progress (see the three-argument PYFStart).
                                PYFStart(PYFSTATUS.ERROR, GetFlowControl(), "");
                                FlowControl = EnumFlowControl.PYFError;
                            }
                            break;

                        case PYFSTATUS.ACTIVATE_DP:
                            if (++SendenWiederholung < WIEDERHOLANZAHL_PYF)
                            {
                                PYFStart(PYFSTATUS.ACTIVATE_DP, GetFlowControl(), "");
                            }
                            else
                            {
                                SendenWiederholung = 0;
                                PYFStart(PYFSTATUS.ERROR, GetFlowControl(), "");
                                FlowControl = EnumFlowControl.PYFError;
                            }
                            break;

                        case PYFSTATUS.LESEN:
                            if (++SendenWiederholung < WIEDERHOLANZAHL_PYF)
                            {
                                PYFStart(PYFSTATUS.LESEN, GetFlowControl(), "");
                            }
                            else
                            {
                                SendenWiederholung = 0;
                                PYFStart(PYFSTATUS.ERROR, GetFlowControl(), "");
                                FlowControl = EnumFlowControl.PYFError;
                            }
                            break;

                        case PYFSTATUS.ERROR:
                            // Each ERROR timeout while DP_Activ is false adds a retry. Below the
                            // limit, the status just returns to AUS, from which PollPYF starts a
                            // fresh request. Only a timeout that reaches the limit sends the
                            // activate-datapoint command and clears the counter.
                            if (!DP_Activ)
                            {
                                if (++SendenWiederholung < WIEDERHOLANZAHL_PYF)
                                {
                                    PYFStart(PYFSTATUS.AUS, GetFlowControl(), "");
                                }
                                else
                                {
                                    PYFStart(PYFSTATUS.ACTIVATE_DP, GetFlowControl(), "");
                                    SendenWiederholung = 0;
                                }
                            }
                            break;

                        default:
                            PYFStatus = PYFSTATUS.AUS;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PYFTimer", ex);
            }
        }

        /// <summary>
        /// Starts a fresh PYF read from area 0, datapoint 0, without checking ParameterStatus. The
        /// dispatcher timer is started first (counter 50), so the following StartPYFTimer only sets
        /// the counter to WIEDERHOLZEIT_PYF + 50. Resends from PYFTimer use the three-argument
        /// overload, which re-arms with WIEDERHOLZEIT instead.
        /// </summary>
        public void PYFStart()
        {
            try
            {
                // Clearing both indices discards any values set through SetPYFDatapoint or
                // SetPYFTeilBereich before this call.
                PYFTeilbereich = 0;
                PYFDatenpunkt = 0;

                PYFStatus = PYFSTATUS.START;
                RunPYFTimer(100);
                StartPYFTimer(WIEDERHOLZEIT_PYF);
                sendeCommando = KENNUNG + String.Format("{0:X2}", 0x2b);      // 2b = Request Report
                // After KENNUNG the layout is two hex digits for the command, then four each for
                // area and datapoint, here 2B00000000, before CompleteSendString finishes the
                // string.
                sendeCommando += String.Format("{0:X4}", PYFTeilbereich) + String.Format("{0:X4}", PYFDatenpunkt);
                sendeCommando = CompleteSendString(sendeCommando);
                DataCentral.comm.sendDataAsync(sendeCommando);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PYFStart", ex);
            }
        }

        /// <summary>
        /// Moves the PYF machine to Stufe, sends that step's command and re-arms the timeout with
        /// WIEDERHOLZEIT. vonWo only labels the log entry, except that PYFDemoDaten suppresses the
        /// whole step. A non-empty sendCommando replaces the stored command before the switch; only
        /// LESEN sends it as it is, because the other sending steps rebuild it.
        /// </summary>
        public void PYFStart(PYFSTATUS Stufe, EnumFlowControl vonWo, string sendCommando)
        {
            try
            {
                if (ParameterStatus == PARASTATUS.AUS)
                {
                    if (vonWo != EnumFlowControl.PYFDemoDaten)
                    {
                        INTError.DatEintragen("PYF -: " + Stufe.ToString() + " von " + vonWo.ToString());
                        PYFStatus = Stufe;
                        if (sendCommando.Length > 0)
                        {
                            sendeCommando = sendCommando;
                        }

                        switch (Stufe)
                        {
                            case PYFSTATUS.AUS:
                                break;
                            case PYFSTATUS.START:
                                // Uses whatever area and datapoint are currently set, so
                                // SetPYFTeilBereich and SetPYFDatapoint take effect on the next
                                // START step.
                                sendeCommando = KENNUNG + String.Format("{0:X2}", 0x2b);      // 2b = Request Report
                                sendeCommando += String.Format("{0:X4}", PYFTeilbereich) + String.Format("{0:X4}", PYFDatenpunkt);
                                sendeCommando = CompleteSendString(sendeCommando);
                                DataCentral.comm.sendDataAsync(sendeCommando);
                                StartPYFTimer(WIEDERHOLZEIT);
                                break;

                            case PYFSTATUS.DEACTIVATE_DP:
                                sendeCommando = KENNUNG + String.Format("{0:X2}", 0x17);        // 17 = Set DP
                                sendeCommando += String.Format("{0:X4}", 0) + String.Format("{0:X4}", 0);    // 0 = Deaktivieren Datenpunkt; 0
                                sendeCommando = CompleteSendString(sendeCommando);
                                DataCentral.comm.sendDataAsync(sendeCommando);
                                StartPYFTimer(WIEDERHOLZEIT);
                                break;

                            case PYFSTATUS.ACTIVATE_DP:
                                sendeCommando = KENNUNG + String.Format("{0:X2}", 0x17);        // 17 = Set DP
                                sendeCommando += String.Format("{0:X4}", 1) + String.Format("{0:X4}", 0);    // 1 = Aktivieren Datenpunkt 0
                                sendeCommando = CompleteSendString(sendeCommando);
                                DataCentral.comm.sendDataAsync(sendeCommando);
                                StartPYFTimer(WIEDERHOLZEIT);
                                break;

                            case PYFSTATUS.LESEN:
                                // LESEN sends sendeCommando unchanged and without
                                // CompleteSendString. It goes out exactly as passed in
                                // sendCommando or as left by the previous step.
                                DataCentral.comm.sendDataAsync(sendeCommando);
                                StartPYFTimer(WIEDERHOLZEIT);
                                break;

                            case PYFSTATUS.ERROR:
                                // Otherwise ERROR sends nothing and arms no timeout, leaving the
                                // status at ERROR. PollPYF treats that status as a reason to start
                                // over.
                                if (dAOPYF.GetInfoLesevorgang())
                                {
                                    sendeCommando = KENNUNG + String.Format("{0:X2}", 0x17);        // 17 = Set DP
                                    sendeCommando += String.Format("{0:X4}", 1) + String.Format("{0:X4}", 0);    // 1 = Aktivieren Datenpunkt 0
                                    sendeCommando = CompleteSendString(sendeCommando);
                                    DataCentral.comm.sendDataAsync(sendeCommando);
                                    StartPYFTimer(WIEDERHOLZEIT);
                                }
                                break;

                            default:
                                PYFStatus = PYFSTATUS.AUS;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PYFStart", ex);
            }
        }

        /// <summary>
        /// Polling entry point. It starts a new read when dAOPYF is null or the status is ERROR,
        /// marking the flow as PYFStart, or when the status is AUS, marking it PYFPollPYF. With any
        /// other status the poll does nothing.
        /// </summary>
        public void PollPYF()
        {
            try
            {
                if ((dAOPYF == null) || PYFStatus == PYFSTATUS.ERROR)
                {
                    SetFlowControl(EnumFlowControl.PYFStart);
                    PYFStart();
                }
                else if (PYFStatus == PYFSTATUS.AUS)
                {
                    SetFlowControl(EnumFlowControl.PYFPollPYF);
                    PYFStart();
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PollPYF", ex);
            }
        }

        /// <summary>
        /// Only stores the datapoint used by the next START request of the three-argument PYFStart;
        /// the parameterless PYFStart resets it to 0.
        /// </summary>
        public void SetPYFDatapoint(int value)
        {
            try
            {
                PYFDatenpunkt = value;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetPYFDatapoint", ex);
            }
        }

        /// <summary>
        /// Only stores the area used by the next START request of the three-argument PYFStart; the
        /// parameterless PYFStart resets it to 0.
        /// </summary>
        public void SetPYFTeilBereich(int value)
        {
            try
            {
                PYFTeilbereich = value;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetPYFDatapoint", ex);
            }
        }

        /// <summary>
        /// called from inside ReceivingEvents, when a new telegram was received
        /// </summary>
        /// <param name="byteExtra"></param>
        public void IMReceived(byte[] byteExtra, bool crcOK)
        {
            // Advances the IM machine on each received telegram. The current IMStatus tells which
            // reply is awaited: a matching command moves on through IMStart, while a mismatch is
            // only logged and left to IMTimer to resend. START and UMSCHALTUNG5 wait for command
            // 99 or 100, and LESEN_PARA reads parameters from 10000 upward. LESEN_DATEN collects
            // data for areas 0 to 2, and UMSCHALTUNG4 waits for 0x69.
            try
            {
                // A crcOK of true skips the local check. Telegrams failing both checks are
                // recorded through AddReceivingLRCError and otherwise ignored.
                if (crcOK || PrüfeCRC(byteExtra))
                {
                    switch (IMStatus)
                    {
                        case IMSTATUS.AUS:
                            break;

                        case IMSTATUS.START:
                            if (GetKommando(byteExtra) == 99 || GetKommando(byteExtra) == 100)
                            {
                                // A matching reply clears the shared retry counter, so the next
                                // step gets its full number of resends.
                                SendenWiederholung = 0;
                                IMStart(IMSTATUS.E_START, EnumFlowControl.IMLesen_1, "");
                            }
                            else
                            {
                                INTError.DatEintragen("XX: " + Message2string(byteExtra) + " Kommand " + GetKommando(byteExtra));
                            }
                            break;

                        case IMSTATUS.E_START:
                                // E_START advances on any telegram that passed the CRC check,
                                // without looking at its command.
                                IMStart(IMSTATUS.UMSCHALTUNG5, EnumFlowControl.IMLesen_1, "");
                                break;

                        case IMSTATUS.UMSCHALTUNG5:
                            if (GetKommando(byteExtra) == 99 || GetKommando(byteExtra) == 100)
                            {
                                SendenWiederholung = 0;
                                // Parameter reading starts at 10000. Its value, stored through
                                // SetWerteProDatenpunkt, later bounds the parameter loop.
                                IMParameter = 10000;
                                IMStart(IMSTATUS.LESEN_PARA, EnumFlowControl.IMLesen_1, "");
                            }
                            else
                            {
                                INTError.DatEintragen("XX: " + Message2string(byteExtra));
                            }
                            break;

                        case IMSTATUS.LESEN_PARA:
                            // A reply counts only if it carries the parameter-read command and
                            // echoes the requested number at offset 4. The value itself is read
                            // from offset 8.
                            if (GetKommando(byteExtra) == (int)Helpers.KOMMANDO.ParaLesen && GetValue1(byteExtra, 4) == IMParameter)
                            {
                                SendenWiederholung = 0;
                                switch (IMParameter)
                                {
                                    // From 10008 on, parameters come in pairs per index: even
                                    // numbers go to SetIDLogInfo and odd numbers to
                                    // SetKeyWertebildung. For example, 10012 and 10013 both map to
                                    // index 2. The guards cap the index at 9.
                                    case int i when (i >= 10008 && i <= 10026 && i % 2 == 0):
                                        dAOIM.SetIDLogInfo((IMParameter - 10008) / 2, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case int i when (i >= 10009 && i <= 10027 && i % 2 == 1):
                                        dAOIM.SetKeyWertebildung((IMParameter - 10009) / 2, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10000:
                                        // Parameter 10000 replaces dAOIM, so any earlier download
                                        // is discarded before the header values 10001 to 10007 are
                                        // stored for areas 0 to 2.
                                        dAOIM = new DAOIM();
                                        dAOIM.SetWerteProDatenpunkt((int)GetValue1(byteExtra, 8));
                                        dAOIM.SetBereiche();
                                        break;

                                    case 10001:
                                        dAOIM.SetAnzahl(0, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10002:
                                        dAOIM.SetZeitraster(0, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10003:
                                        dAOIM.SetFehlerzeitpunkt(0, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10004:
                                        dAOIM.SetAnzahl(1, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10005:
                                        dAOIM.SetZeitraster(1, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10006:
                                        dAOIM.SetAnzahl(2, (int)GetValue1(byteExtra, 8));
                                        break;

                                    case 10007:
                                        dAOIM.SetZeitraster(2, (int)GetValue1(byteExtra, 8));
                                        break;

                                }
                                IMParameter++;
                                // Integer division truncates toward zero. With 2 per datapoint,
                                // 10012 gives 4/2 = 2, which is not below 2, so 10008 to 10011 are
                                // read and then data follows. Below 10008 the result is negative
                                // or 0, so the header is read in full for any positive count. With
                                // a count of 0, 10007 gives (−1)/2 = 0 and the loop ends before
                                // requesting 10007.
                                if ((IMParameter - 10008) / 2 < dAOIM.GetWerteProDatenpunkt())
                                {
                                    IMStart(IMSTATUS.LESEN_PARA, EnumFlowControl.IMLesen_1, "");
                                }
                                else
                                {
                                    IMTeilbereich = 0;
                                    // Each area's first data request uses datapoint 0xffff. Repeat
                                    // requests for the same area use a value derived from
                                    // AlleGelesen.
                                    IMDatenpunkt = 0xffff;
                                    IMStart(IMSTATUS.LESEN_DATEN, EnumFlowControl.IMLesen_1, "");
                                }
                            }
                            else
                            {
                                INTError.DatEintragen("XX nicht 51, Parameter " + GetValue1(byteExtra, 4) + ": " + Message2string(byteExtra));
                            }
                            break;

                        case IMSTATUS.LESEN_DATEN:
                            // Only report replies (0x2c) count. Each one re-arms the timeout, so a
                            // long transfer keeps going as long as telegrams arrive.
                            if (GetKommando(byteExtra) == 0x2c)
                            {
                                SendenWiederholung = 0;
                                StartIMTimer(WIEDERHOLZEIT);
                                var dp = (int)GetValue1(byteExtra, 4);
                                dAOIM.SetDaten(IMTeilbereich, dp, byteExtra);
                                // The last datapoint of an area forces the read count to the full
                                // total, so the check below is entered and AlleGelesen gets to
                                // judge the area.
                                if (dp == dAOIM.GetAnzahl(IMTeilbereich) - 1) // letzter Datenpunkt
                                {
                                    dAOIM.SetAnzahlGelesen(IMTeilbereich, dAOIM.GetAnzahl(IMTeilbereich)); // damit es für diesen Teilbereich passt
                                }

                                // Until the area count is reached nothing is sent and the machine
                                // waits for more telegrams. If they stop, IMTimer resends the last
                                // request.
                                if (dAOIM.GetAnzahlGelesen(IMTeilbereich) >= dAOIM.GetAnzahl(IMTeilbereich))
                                {
                                    int Ergebnis = dAOIM.AlleGelesen(IMTeilbereich);
                                    // A result of 0 finishes the area. Areas 0 to 2 are read in
                                    // turn with a WAIT_LESEN pause between them, and after area 2
                                    // the machine switches to UMSCHALTUNG4 and flags IMFertig. Any
                                    // other result becomes the datapoint of a new request for the
                                    // same area.
                                    if (Ergebnis == 0)
                                    {
                                        IMTeilbereich++;
                                        if (IMTeilbereich <= 2)
                                        {
                                            IMDatenpunkt = 0xffff;

                                            IMStart(IMSTATUS.WAIT_LESEN, EnumFlowControl.IMLesen_1, "");
                                        }
                                        else
                                        {
                                            IMStart(IMSTATUS.UMSCHALTUNG4, EnumFlowControl.ParaLesen_4, "");
                                            SetFlowControl(EnumFlowControl.IMFertig);
                                        }
                                    }
                                    else
                                    {
                                        IMDatenpunkt = Ergebnis - 1; // heisst ja "höchste gelesene Datenpunktnummer"
                                        IMStart(IMSTATUS.LESEN_DATEN, EnumFlowControl.IMLesen_1, "");
                                    }
                                }
                            }
                            else
                            {
                                INTError.DatEintragen("XX nicht 44: " + Message2string(byteExtra));
                            }
                            break;

                        case IMSTATUS.QUITTUNG:
                            if (GetKommando(byteExtra) == 0x33)
                            {
                                SendenWiederholung = 0;
                            }
                            else
                            {
                                INTError.DatEintragen("XX nicht 51: " + Message2string(byteExtra));
                            }
                            break;

                        case IMSTATUS.UMSCHALTUNG4:
                            if (GetKommando(byteExtra) == 0x69)
                            {
                                IMStart(IMSTATUS.AUS, EnumFlowControl.ParaLesen_4, "");
                                // With the countdown at 5, the next ticks reach 0 without landing
                                // on 50, so IMTimer does not run again and the timer reports
                                // itself finished.
                                timerParaInMilisekunden = 5; // Have to wait for more data
                            }
                            break;

                        case IMSTATUS.UM_AUS:
                            // UM_AUS ends parameter mode on any valid telegram. Setting
                            // ParameterStatus to AUS also lets PYFTimer and the three-argument
                            // PYFStart act again.
                            ParameterStatus = PARASTATUS.AUS;
                            break;
                    }
                }
                else
                {
                    AddReceivingLRCError(byteExtra, "1");
                    INTError.DatEintragen("-- CRC: " + Message2string(byteExtra));
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IMReceived", ex);
            }
        }

        /// <summary>
        /// Same countdown scheme as StartPYFTimer but on timerParaInMilisekunden: IMTimer runs once
        /// the counter falls to 50, Zeit ticks after arming. Each data telegram and each resend
        /// re-arm it.
        /// </summary>
        public void StartIMTimer(int Zeit)
        {
            try
            {
                if (timerParaInMilisekunden == 0)
                {
                    timerParaInMilisekunden = Zeit + 50;
                    RunIMTimer(100);
                }
                timerParaInMilisekunden = Zeit + 50;      // +50 ensures that IMTimer gets executed  
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".StartIMTimer", ex);
            }
        }

        /// <summary>
        /// Starts IMDispatcherTimer with the counter at 50. As with RunPYFTimer, this alone
        /// schedules no IMTimer call.
        /// </summary>
        public void RunIMTimer(long Zeit)
        {
            try
            {
                timerParaInMilisekunden = 50;       // +50 ensures that IMTimer gets executed  
                IMDispatcherTimer.Interval = TimeSpan.FromMilliseconds(Zeit);
                IMDispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RunIMTimer", ex);
            }
        }

        /// <summary>
        /// called from inside ParaTimer
        /// </summary>
        private bool OnIMTimerTick()
        {
            // Per-tick handler of the IM countdown. It runs IMTimer on the tick that lands on 50
            // and reports false once the counter reaches 0.
            isRunning_IMTimer = true;
            try
            {
                if (--timerParaInMilisekunden == 50)        // = 50
                {
                    IMTimer();
                }

                if (timerParaInMilisekunden <= 0)
                {
                    isRunning_IMTimer = false;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnIMTimerTick", ex);
            }
            return isRunning_IMTimer;
        }


        /// <summary>
        /// called from inside ParaTimer
        /// </summary>
        private void IMTimer()
        {
            // Timeout handler for the IM machine; unlike PYFTimer, it does not check
            // ParameterStatus. START falls through to E_START and UMSCHALTUNG5 even without a
            // reply. UMSCHALTUNG5 and both read steps fall back to UMSCHALTUNG4, whose own timeout
            // sets AUS, and QUITTUNG ends in NOQUITTUNG.
            try
            {
                INTError.DatEintragen("IMTimer -: " + DateTime.Now.ToString());

                switch (IMStatus)
                {
                    case IMSTATUS.START:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            IMStart(IMSTATUS.START, EnumFlowControl.INTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            IMStart(IMSTATUS.E_START, EnumFlowControl.INTimer, "");
                        }
                        break;

                    case IMSTATUS.E_START:
                            IMStart(IMSTATUS.UMSCHALTUNG5, EnumFlowControl.INTimer, "");
                            break;

                        case IMSTATUS.UMSCHALTUNG5:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            IMStart(IMSTATUS.UMSCHALTUNG5, EnumFlowControl.INTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            IMStart(IMSTATUS.UMSCHALTUNG4, EnumFlowControl.INTimer, "");
                        }
                        break;

                    case IMSTATUS.LESEN_PARA:
                        // The limit here is a fixed 10. With the counter cleared by the last
                        // reply, the same parameter request is resent nine times before the
                        // machine gives up.
                        if (++SendenWiederholung < 10)
                        {
                            IMStart(IMSTATUS.LESEN_PARA, EnumFlowControl.INTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            IMStart(IMSTATUS.UMSCHALTUNG4, EnumFlowControl.INTimer, "");
                        }
                        break;

                    case IMSTATUS.WAIT_LESEN:
                        // Reached five ticks after the WAIT_LESEN step; the data request for the
                        // new area goes out now.
                        IMStart(IMSTATUS.LESEN_DATEN, EnumFlowControl.INTimer, "");
                        break;

                    case IMSTATUS.LESEN_DATEN:
                        if (++SendenWiederholung < 10)
                        {
                            IMStart(IMSTATUS.LESEN_DATEN, EnumFlowControl.INTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            IMStart(IMSTATUS.UMSCHALTUNG4, EnumFlowControl.INTimer, "");
                        }
                        break;

                    case IMSTATUS.QUITTUNG:
                        if (++SendenWiederholung < WIEDERHOLANZAHL)
                        {
                            IMStart(IMSTATUS.QUITTUNG, EnumFlowControl.INTimer, "");
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            IMStart(IMSTATUS.NOQUITTUNG, EnumFlowControl.INTimer, "");
                        }
                        break;

                    case IMSTATUS.UMSCHALTUNG4:
                            // Moving to AUS sends nothing and leaves the countdown unarmed, which
                            // ends the IM run.
                            IMStart(IMSTATUS.AUS, EnumFlowControl.INTimer, "");
                            break;

                        case IMSTATUS.UM_AUS:
                            IMStatus = IMSTATUS.AUS;
                            break;

                        case IMSTATUS.AUS:
                            break;

                        case IMSTATUS.NOQUITTUNG:
                            break;

                        default:
                            IMStatus = IMSTATUS.AUS;
                            break;
                    }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IMTimer", ex);
            }
        }

        /// <summary>
        /// Sets IMStatus to Stufe, sends that step's command and re-arms the timeout for each step
        /// that expects a reply. With vonWo IMDemoDaten it only calls DemoParameter and leaves the
        /// status unchanged. A non-empty sendCommando is stored first; only QUITTUNG reads it, as
        /// the telegram whose characters are echoed back.
        /// </summary>
        public void IMStart(IMSTATUS Stufe, EnumFlowControl vonWo, string sendCommando)
        {
            try
            {
                if (vonWo == EnumFlowControl.IMDemoDaten)
                {
                    DemoParameter();
                }
                else
                {
                    INTError.DatEintragen("IM -: " + Stufe.ToString() + " von " + vonWo.ToString());
                    IMStatus = Stufe;
                    if (sendCommando.Length > 0)
                    {
                        sendeCommando = sendCommando;
                    }

                    switch (Stufe)
                    {
                        case IMSTATUS.AUS:
                            break;

                        case IMSTATUS.NOQUITTUNG:
                            break;

                        case IMSTATUS.INIT:                            
                            // INIT starts the dispatcher timer before sending, then records the
                            // status as START. Replies and timeouts are then handled as for START.
                            RunIMTimer(100);
                            // The opening telegram is KENNUNG + STARTPARA + PRUEFPARA, sent
                            // without CompleteSendString.
                            DataCentral.comm.sendDataAsync(KENNUNG + STARTPARA + PRUEFPARA);
                            StartIMTimer(WIEDERHOLZEIT);
                            IMStatus = IMSTATUS.START;
                            break;

                        case IMSTATUS.START:
                            DataCentral.comm.sendDataAsync(KENNUNG + STARTPARA + PRUEFPARA);                            
                            StartIMTimer(WIEDERHOLZEIT);
                            break;

                        case IMSTATUS.E_START:                           
                             // E_START sends nothing and just waits one timeout. After that,
                             // IMTimer or any valid reply moves on to UMSCHALTUNG5.
                             StartIMTimer(WIEDERHOLZEIT);
                             break;

                        case IMSTATUS.UMSCHALTUNG5:
                             sendeCommando = KENNUNG + STARTPARA;
                             sendeCommando = CompleteSendString(sendeCommando);
                             DataCentral.comm.sendDataAsync(sendeCommando);
                             StartIMTimer(WIEDERHOLZEIT);
                             break;

                        case IMSTATUS.LESEN_PARA:
                            sendeCommando = KENNUNG + String.Format("{0:X2}", 0x33);      // 33 = Set Parameter
                            // Requests parameter IMParameter followed by 0000. For example, 10000
                            // becomes 2710 after the command digits.
                            sendeCommando += String.Format("{0:X4}", IMParameter) + "0000";
                            sendeCommando = CompleteSendString(sendeCommando);
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartIMTimer(WIEDERHOLZEIT);
                            break;

                        case IMSTATUS.WAIT_LESEN:
                            // The counter becomes 55, so IMTimer fires five ticks later and issues
                            // the LESEN_DATEN request.
                            StartIMTimer(5); // wait 5 ms
                            break;

                        case IMSTATUS.LESEN_DATEN:
                            sendeCommando = KENNUNG + String.Format("{0:X2}", 0x2c);      // 2c = Request Report
                            // Area and datapoint are four hex digits each, so the first request of
                            // area 1 reads 2C0001FFFF before completion.
                            sendeCommando += String.Format("{0:X4}", IMTeilbereich) + String.Format("{0:X4}", IMDatenpunkt);
                            sendeCommando = CompleteSendString(sendeCommando);
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartIMTimer(WIEDERHOLZEIT);
                            break;

                        case IMSTATUS.QUITTUNG:
                            var originalTelegramm = sendeCommando;
                            sendeCommando = KENNUNG + String.Format("{0:X2}", 0x33);      // Quittung
                            // Echoes the seven characters starting at index 3 of the stored
                            // telegram, so sendeCommando needs at least ten characters. A shorter
                            // one makes Substring throw, which the catch logs.
                            sendeCommando += originalTelegramm.Substring(3, 7);             // data from original telegram must be sent back
                            sendeCommando += "0000";
                            sendeCommando = CompleteSendString(sendeCommando);
                            DataCentral.comm.sendDataAsync(sendeCommando);
                            StartIMTimer(WIEDERHOLZEIT);
                            break;

                        case IMSTATUS.UMSCHALTUNG4:
                            // Both switch-over telegrams are fixed strings appended to KENNUNG
                            // without CompleteSendString.
                            DataCentral.comm.sendDataAsync(KENNUNG + "69696969691F44");
                            StartIMTimer(WIEDERHOLZEIT);
                            break;

                        case IMSTATUS.UM_AUS:
                            DataCentral.comm.sendDataAsync(KENNUNG + "E69696969691F44");
                            // UM_AUS records AUS right after sending and arms no timeout, so no
                            // retry follows.
                            IMStatus = IMSTATUS.AUS;
                            break;

                        default:
                            // An unlisted step is recorded as UMSCHALTUNG4 without sending its
                            // telegram or arming a timeout.
                            IMStatus = IMSTATUS.UMSCHALTUNG4;
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IMStart", ex);
            }
        }
        /// <summary>
        /// start realtime sync, called from menu
        /// </summary>
        public void RealTimeSync()
        {
            try
            {
                // Turns the sync status on. If the sync timer is already running, it picks up the
                // new status on its next tick; otherwise it is started with one-second ticks.
                SyncStatus = SYNCSTATUS.AN;

                if (!isRunning_SyncTimer) { RunSyncTimer(1000); }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RealTimeSync", ex);
            }
        }

        public void RunSyncTimer(long Zeit)
        {
            try
            {
                isRunning_SyncTimer = true;
                // The flag is set before this immediate tick so that OnSyncTimerTick runs
                // SyncTimer, and the first time telegram goes out at once instead of a second
                // later.
                OnSyncTimerTick();
                SyncDispatcherTimer.Interval = TimeSpan.FromMilliseconds(Zeit);
                SyncDispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RunSyncTimer", ex);
            }
        }

        /// <summary>
        /// called from inside SyncTimer
        /// </summary>
        private bool OnSyncTimerTick()
        {
            try
            {
                // The flag keeps the last SyncTimer result. Once SyncTimer returns false, later
                // ticks do nothing until RunSyncTimer sets it again, and the return value reports
                // the same flag.
                if (isRunning_SyncTimer)
                {
                    isRunning_SyncTimer = SyncTimer();
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnSyncTimerTick", ex);
            }
            return isRunning_SyncTimer;
        }

        /// <summary>
        /// called from inside SyncTimer
        /// </summary>
        private bool SyncTimer()
        {
            // Sends the time once per tick while the status is AN, counting each send in
            // SendenWiederholung. With a limit of 3 and the counter at 0, ticks one and two send
            // and tick three switches to AUS. Because the counter is shared, a count left by the
            // PYF or IM machines shortens this run.
            var continueRepeat = false;
            try
            {
                INTError.DatEintragen("SyncTimer -: " + DateTime.Now.ToString());

                switch (SyncStatus)
                {
                    case SYNCSTATUS.AUS:
                        SendenWiederholung = 0;
                        continueRepeat = false;
                        break;

                    case SYNCSTATUS.AN:
                        if (++SendenWiederholung < WIEDERHOLANZAHL_SYNC)
                        {
                            // Passing sendeCommando back only stores it again; SyncStart rebuilds
                            // the time telegram for devices that support it.
                            SyncStart(SYNCSTATUS.AN, GetFlowControl(), sendeCommando);
                            continueRepeat = true;
                        }
                        else
                        {
                            SendenWiederholung = 0;
                            // AUS sends nothing, and the false result is stored by OnSyncTimerTick
                            // to stop further sync work.
                            SyncStart(SYNCSTATUS.AUS, GetFlowControl(), sendeCommando);
                            continueRepeat = false;
                        }
                        break;

                    default:
                        continueRepeat = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SyncTimer", ex);
            }
            return continueRepeat;
        }

        /// <summary>
        /// start realtime sync
        /// </summary>
        public void SyncStart(SYNCSTATUS Stufe, EnumFlowControl vonWo, string sendCommando)
        {
            try
            {
                // Records Stufe as the sync status. For AN, it sends the seconds since the Unix
                // epoch, taken from the local DateTime.Now, as 16-bit words with the lowest first.
                // The active device's protocol extensions choose the format: TimeSynchronisation
                // gives command 29 with two words, TimeSynchronisation_64Bit gives command 3B with
                // four, and a device with neither gets nothing.
                INTError.DatEintragen("Sync -: " + Stufe.ToString() + " von " + vonWo.ToString());
                SyncStatus = Stufe;
                if (sendCommando.Length > 0)
                {
                    sendeCommando = sendCommando;
                }

                switch (SyncStatus)
                {
                    case SYNCSTATUS.AUS:
                        break;

                    case SYNCSTATUS.AN:

                        TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1);
                        long sekundenSeit1970 = (long)span.TotalSeconds;

                        if (mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.TimeSynchronisation))
                        {
                            // For example, 0x12345678 seconds gives sekundenSchmal 0x5678 and
                            // sekundenBreit 0x1234, so 5678 then 1234 follow the 29.
                            int sekundenSchmal = Convert.ToInt32(sekundenSeit1970 & 0xffff);
                            int sekundenBreit = Convert.ToInt32((sekundenSeit1970 >> 16) & 0xffff);
                            sendeCommando = KENNUNG + String.Format("{0:X2}", 0x29);      // 29 = SetSystemtime
                            sendeCommando += String.Format("{0:X4}", sekundenSchmal);
                            sendeCommando += String.Format("{0:X4}", sekundenBreit);
                            sendeCommando = CompleteSendString(sendeCommando);
                        }
                        else if (mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.TimeSynchronisation_64Bit))
                        {
                            int sekundenSchmal = Convert.ToInt32(sekundenSeit1970 & 0xffff);
                            int sekundenMittel = Convert.ToInt32((sekundenSeit1970 >> 16) & 0xffff);
                            // Each further shift by 16 takes the next word; the top two words stay
                            // 0000 for any count below 2^32.
                            int sekundenBreit = Convert.ToInt32((sekundenSeit1970 >> 32) & 0xffff);
                            int sekundenXBreit = Convert.ToInt32((sekundenSeit1970 >> 48) & 0xffff);
                            sendeCommando = KENNUNG + String.Format("{0:X2}", 0x3b);      // 3b = SetSystemtime
                            sendeCommando += String.Format("{0:X4}", sekundenSchmal);
                            sendeCommando += String.Format("{0:X4}", sekundenMittel);
                            sendeCommando += String.Format("{0:X4}", sekundenBreit);
                            sendeCommando += String.Format("{0:X4}", sekundenXBreit);
                            sendeCommando = CompleteSendString(sendeCommando);
                        }
                        else
                        {
                            // This break leaves the switch and skips the send below.
                            break;
                        }

                        DataCentral.comm.sendDataAsync(sendeCommando);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SyncStart", ex);
            }
        }
    }
}
