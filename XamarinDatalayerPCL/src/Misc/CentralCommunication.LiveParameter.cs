/*
 * Keeps a queue of live parameter IDs (ListeParaInDatenanzeige) for a device's data display and
 * polls them with "33" request telegrams. UpdateLiveParameter fills the queue and calls
 * RunLiveParaTimer, which sends the first request and starts a 3000 ms timer. Each tick
 * (OnLiveParaTimerTick) or call to RequestParaInDataDisplay sends a request for the head of the
 * queue. The two paths coordinate through LiveParaStarted, LiveParaLetzteID,
 * LiveParaLetzteID_Timer, LiveParaAbrageCounter and FlowControl. The rest are helpers for telegram
 * counters, parsing the command from a received frame, looking up the parameter store and applying
 * acknowledged values.
 */
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Rebuilds the queue from scratch for the device at geraeteIndex, then restarts polling;
        /// clearing first means IDs from a previously shown device are never polled again.
        /// </summary>
        public void UpdateLiveParameter(int geraeteIndex)
        {
            try
            {
                ListeParaInDatenanzeige.Clear();

                // The device's DP_ID and Visu_ID select its pages; the third argument 1 is passed
                // through as it stands.
                List<Seite> Seiten = mDataCentral.diagnosticDB.GetSeitenZuGeraet(mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODevice.DP_ID, mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID, 1);
                var daoSeiten = new List<DAOPage>();
                foreach (var seite in Seiten)
                {
                    var telegrammInfo = mDataCentral.diagnosticDB.GetTelegrammInfoZuSeite(seite.Seite_ID);
                    var daoDisplayWert = new List<DAODisplayValue>();
                    foreach (var tInfo in telegrammInfo)
                    {
                        // Only telegram entries with Tel_Val 10 are queued. An ID that appears on
                        // several pages is added once per page, because List.Add does not check
                        // for duplicates. Any matching LiveParameters entry is set to the "--"
                        // placeholder.
                        if (tInfo.Tel_Val == 10)
                        {
                            ListeParaInDatenanzeige.Add(tInfo.Tel_ID);
                            int i = LiveParameters.FindIndex(num => num.ParameterID == tInfo.Tel_ID);
                            if (i > -1)
                            {
                                LiveParameters[i].Value = "--";
                            }
                        }
                    }
                }
                // Must be reset before RunLiveParaTimer, which only sends and starts the timer
                // while LiveParaStarted is false.
                LiveParaStarted = false;
                RunLiveParaTimer();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".UpdateLiveParameter", ex);
            }
        }

        /// <summary>
        /// The timer is not stopped here. With the queue empty, later ticks take the final branch
        /// of OnLiveParaTimerTick, send nothing and return false.
        /// </summary>
        public void AbortLiveParameter(int gerateIndex)
        {
            try
            {
                isRunning_LiveParaTimer = false;
                ListeParaInDatenanzeige.Clear();
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AbortLiveParameter", ex);
            }
        }

        public int GetJumpInTime()
        {
            return JumpInTime;
        }

        public void ResetJumpInTime()
        {
            try
            {
                JumpInTime = 0x1FFFF;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ResetJumpInTime", ex);
            }
        }

        public void SetFlowControl(EnumFlowControl flowControl)
        {
            try
            {
                FlowControl = flowControl;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetFlowControl", ex);
            }
        }

        public EnumFlowControl GetFlowControl()
        {
            return FlowControl;
        }

        public long GetLastCommunicationError()
        {
            return LastError;
        }

        /// <summary>
        /// The first tick runs synchronously, so the first request goes out at once rather than
        /// after 3000 ms. That tick sets LiveParaStarted to true, so a second call with a non-empty
        /// queue does nothing.
        /// </summary>
        public void RunLiveParaTimer()
        {
            try
            {
                if (ListeParaInDatenanzeige.Count != 0 && LiveParaStarted == false)
                {
                    OnLiveParaTimerTick();
                    LiveParaDispatcherTimer.Interval = TimeSpan.FromMilliseconds(3000);
                    LiveParaDispatcherTimer.Start();
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RunLiveParaTimer", ex);
            }
        }

        /// <summary>
        /// Returns true when a request was sent or the head was re-recorded, and false when idle or
        /// while waiting on another operation.
        /// </summary>
        private bool OnLiveParaTimerTick()
        {
            isRunning_LiveParaTimer = true;
            try
            {
                if (ListeParaInDatenanzeige.Count > 0 && LiveParaStarted == false)
                {
                    LiveParaAbrageCounter = 0;
                    LiveParaLetzteID = ListeParaInDatenanzeige.ElementAt(0);
                    LiveParaLetzteID_Timer = ListeParaInDatenanzeige.ElementAt(0);
                    //vorsicht DC3 in Diagnose!!                    
                    LiveParaStarted = true;
                    // Request layout is KENNUNG + "33" + the ID as four uppercase hex digits +
                    // "0000". For example, ID 300 gives KENNUNG + "33012C0000" before
                    // CompleteSendString appends the rest.
                    string hilfsstring = KENNUNG + "33";
                    hilfsstring += string.Format("{0:X4}", ListeParaInDatenanzeige.ElementAt(0));
                    hilfsstring += "0000";
                    hilfsstring = CompleteSendString(hilfsstring);
                    DataCentral.comm.sendDataAsync(hilfsstring);
                }
                else if (ListeParaInDatenanzeige.Count > 0)
                {
                    // While FlowControl waits for a parameter read, a parameter write or a reset,
                    // polling pauses: nothing is sent and the tick returns false.
                    GetFlowControl();
                    if (GetFlowControl() == EnumFlowControl.WaitAufPara
                        || GetFlowControl() == EnumFlowControl.WaitAufWritePara
                        || GetFlowControl() == EnumFlowControl.WaitAufReset)
                    {
                        isRunning_LiveParaTimer = false;
                        return isRunning_LiveParaTimer;
                    }

                    // A tick re-sends only if the head is the same as on the previous tick. If
                    // RequestParaInDataDisplay advanced the queue in between, this tick just
                    // records the new head and sends nothing.
                    if (LiveParaLetzteID_Timer == ListeParaInDatenanzeige.ElementAt(0))
                    {
                        // Once the same head has been sent LIVEPARAABFRAGEANZAHL_MAX times, it is
                        // removed from the queue for good and the next ID is requested with the
                        // counter back at 0.
                        if (LiveParaAbrageCounter == LIVEPARAABFRAGEANZAHL_MAX)
                        {
                            LiveParaAbrageCounter = 0;
                            ListeParaInDatenanzeige.RemoveAt(0);
                            if (ListeParaInDatenanzeige.Count == 0) return isRunning_LiveParaTimer = false;
                        }

                        LiveParaLetzteID = ListeParaInDatenanzeige.ElementAt(0);
                        string hilfsstring = KENNUNG + "33";
                        hilfsstring += string.Format("{0:X4}", ListeParaInDatenanzeige.ElementAt(0));
                        hilfsstring += "0000";
                        hilfsstring = CompleteSendString(hilfsstring);
                        DataCentral.comm.sendDataAsync(hilfsstring);
                        LiveParaAbrageCounter++;
                    }
                    else
                    {
                        LiveParaLetzteID_Timer = ListeParaInDatenanzeige.ElementAt(0);
                    }
                }
                else
                {
                    isRunning_LiveParaTimer = false;
                    return isRunning_LiveParaTimer;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".OnLiveParaTimerTick", ex);
            }
            return isRunning_LiveParaTimer;
        }

        /// <summary>
        /// Acts only when ParaID matches the last requested ID. If SkipPara is true, the head is
        /// dropped and the next ID is requested; if false, the same head is requested again. Either
        /// way the retry counter restarts. If dropping the head empties the queue, ElementAt(0)
        /// throws, the catch logs it, and nothing is sent.
        /// </summary>
        public void RequestParaInDataDisplay(int ParaID, bool SkipPara)
        {
            try
            {
                if (ParaID == LiveParaLetzteID && ListeParaInDatenanzeige.Count != 0)
                {
                    if (ListeParaInDatenanzeige.Count > 0)
                    {
                        if (SkipPara == true)
                        {
                             ListeParaInDatenanzeige.RemoveAt(0);
                        }
                        LiveParaAbrageCounter = 0;
                        LiveParaLetzteID = ListeParaInDatenanzeige.ElementAt(0);
                        string hilfsstring = KENNUNG + "33";
                        hilfsstring += string.Format("{0:X4}", ListeParaInDatenanzeige.ElementAt(0));
                        hilfsstring += "0000";
                        hilfsstring = CompleteSendString(hilfsstring);
                        DataCentral.comm.sendDataAsync(hilfsstring);
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RequestParaInDataDisplay", ex);
            }
        }

        /// <summary>
        /// Scans the device's registers from indexPSpeicher upward and returns the value of the
        /// first register with ParaTyp 99. Returns -1 if there is none or on an exception.
        /// indexPSpeicher is not advanced here.
        /// </summary>
        public int GetNextStrID(int geraeteIndex)
        {
            int PSpeicherID = -1;
            try
            {
                for (int i = indexPSpeicher; i < mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOParaRegister.Length; i++)
                {
                    if (mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOParaRegister[i].GetParaTyp() == 99)
                    {
                        PSpeicherID = mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOParaRegister[i].GetWert();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetNextStrID", ex);
            }
            return PSpeicherID; // funktioniert nur wenn im Speicher das letzte -1 gesetzt ist
        }

        /// <summary>
        /// Returns 0 unless byte 1 equals KENNUNG's first character. Otherwise bytes 2 and 3 pass
        /// through Ascii2hex and form high and low nibble: results 3 and 3 give (3&lt;&lt;4)+3 =
        /// 51. A frame shorter than four bytes throws and is logged, also giving 0.
        /// </summary>
        private int GetKommando(byte[] ba)
        {
            int Kommando = 0;
            try
            {
                if (ba[1] == KENNUNG[0])
                {
                    Kommando = (Helpers.Ascii2hex(ba[2]) << 4) + Helpers.Ascii2hex(ba[3]);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetKommando", ex);
            }
            return Kommando;
        }

        /// <summary>
        /// Integer halving keeps the error counts roughly in proportion to the telegram count, e.g.
        /// 7 becomes 3. Three of the halved counters are pushed to NumberData as strings.
        /// </summary>
        private void CutInHalf()
        {
            try
            {
                AnzahlTelegramme /= 2;
                EmpfangLaengenfehler /= 2;
                EmpfangLRCFehler /= 2;
                EmpfangKenungFehler /= 2;
                NumberData.AnzahlTelegramme = AnzahlTelegramme.ToString()!;
                NumberData.AnzahlFehlerPrüfsumme = EmpfangLRCFehler.ToString()!;
                NumberData.AnzahlFehlerKennung = EmpfangKenungFehler.ToString()!;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CutInHalf", ex);
            }
        }

        /// <summary>
        /// When the telegram count reaches Helpers.MAXZAEHLER, all counters are halved, so the
        /// count stays below that limit.
        /// </summary>
        private void AddAnzahlTelegramme()
        {
            try
            {
                AnzahlTelegramme++;
                if (AnzahlTelegramme >= Helpers.MAXZAEHLER)
                {
                    CutInHalf();
                }
                NumberData.AnzahlTelegramme = AnzahlTelegramme.ToString()!;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AddAnzahlTelegramme", ex);
            }
        }

        /// <summary>
        /// The ID is read with GetValue1 at offset 4. The scan stops at the first null entry,
        /// logging it and leaving the result true. An empty store also returns true.
        /// </summary>
        private bool IsNewWriteParameter(byte[] byteExtra)
        {
            bool isNew = true;
            try
            {
                int _id = (int)Helpers.GetValue1(byteExtra, 4);
                for (var i = 0; i < paraSpeicher.Count; i++)
                {
                    if (paraSpeicher[i] != null)
                    {
                        if (paraSpeicher[i].GetId() != _id) //2 Bytes für Id, immer schon da, und 2 Bytes für Wert (kann fehlen)
                            continue;
                        isNew = false;
                        break;
                    }
                    INTError.DatEintragen(TAG + ".IsNewWriteParameter: speicher[" + i + "] ist null!");
                    break;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IsNewWriteParameter", ex);
            }
            return isNew;
        }

        /// <summary>
        /// Relies on First throwing when no element matches; that exception is logged as an error
        /// and turns into false. This looks up paraObj.Parameter_ID, whereas the Is...Parameter
        /// checks use GetId().
        /// </summary>
        private bool IsWriteParameterInList(byte[] byteExtra)
        {
            var isInList = true;
            try
            {
                var paraID = Helpers.GetValue1(byteExtra, 4);
                _ = paraSpeicher.First(c => c.paraObj.Parameter_ID == paraID);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IsWriteParameterInList", ex);
                isInList = false;
            }
            return isInList;
        }

        /// <summary>
        /// Same scan as IsNewWriteParameter, logged under this method's name.
        /// </summary>
        private bool IsNewReadParameter(byte[] byteExtra)
        {
            bool isNew = true;
            try
            {
                int _id = (int)Helpers.GetValue1(byteExtra, 4);
                for (var i = 0; i < paraSpeicher.Count; i++)
                {
                    if (paraSpeicher[i] != null)
                    {
                        if (paraSpeicher[i].GetId() != _id) //2 Bytes für Id, immer schon da, und 2 Bytes für Wert (kann fehlen)
                            continue;
                        isNew = false;
                        break;
                    }
                    INTError.DatEintragen(TAG + ".IsNewReadParameter: speicher[" + i + "] ist null!");
                    break;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".IsNewReadParameter", ex);
            }
            return isNew;
        }

        /// <summary>
        /// Builds a register from the acknowledgement frame and marks it changeable.
        /// </summary>
        private void MsgQuittung(byte[] byteExtra)
        {
            try
            {
                DAOParaRegister _parameter = new(byteExtra, mDataCentral.diagnosticDB);
                _parameter.SetIsAenderbar(true);

                // In any of the four KPD writing states the device's registers are left as they
                // are; otherwise the first register of device 0 with the same ID takes the
                // acknowledged value. A null register array is replaced by an empty collection, so
                // the loop is skipped. The ID is logged in every case.
                if (GetFlowControl() != EnumFlowControl.KPDSchreiben_ParaWechsel
                    && GetFlowControl() != EnumFlowControl.KPDSchreiben_ParaFertig
                    && GetFlowControl() != EnumFlowControl.KPDSchreiben_ParaSchreiben
                    && GetFlowControl() != EnumFlowControl.KPDSchreiben_WaitAufPara)
                {
                    // ohne gelesene Parameter (kpd-Datei) ist keiner nachzuführen
                    foreach (var parameter in mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister ?? [])
                    {
                        if (parameter.GetId() == _parameter.GetId())
                        {
                            parameter.SetWert(_parameter.GetWert());
                            break;
                        }
                    }
                }

                INTError.DatEintragen("gelesen -: " + _parameter.GetId());
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".MsgQuittung", ex);
            }
        }

    }
}
