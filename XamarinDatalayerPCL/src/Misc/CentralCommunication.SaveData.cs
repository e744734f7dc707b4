/*
 * Parses ASCII reply frames from a connected device and routes them by device state and frame
 * shape, updating parameter, event-memory (PYF), live-parameter and diagnostic-register data. When
 * a parameter or IM transfer is running, SaveData hands the frame to ParaReceived or IMReceived.
 * Otherwise it drives the PYF read as a state machine over PYFTeilbereich, PYFDatenpunkt,
 * PYFStatus and the flow-control value, sending the next request after each reply and rearming the
 * PYF timer. It then classifies the frame by length: 25 bytes carry one numeric value for a block,
 * longer frames a text value, 15 bytes a diagnostic register, and 13 bytes the reply to the
 * data-point switch command. Stored registers go to HandleTelegramm, which derives firmware
 * version and build, drives telegram detection and live-parameter timing and fills display pages,
 * while HandlePara writes parameter values into matching display entries.
 */
namespace XamarinDatalayerPCL.Misc
{
    using System;
    using System.Linq;
    using XamarinDatalayerPCL.DAO;
    using XamarinDatalayerPCL.DBs;
    using XamarinDatalayerPCL.Enums;

    public partial class CentralCommunication
    {
        /// <summary>
        /// Parses incoming device responses and updates the relevant DAO state (PARA, IM, PYF, diagnostics).
        /// </summary>
        public void SaveData(byte[] byteExtra, bool CRCOK, bool mustNew = false)
        {
            // Any exception raised while parsing, such as reading past the end of a short frame,
            // is caught at the end and written to the error log under TAG + ".SaveData". It never
            // reaches the caller.
            try
            {
                // bCanGetSaved becomes true only after a 15-byte register frame has been stored,
                // and it gates the HandleTelegramm call at the end of that branch.
                bool bCanGetSaved = false;
                int geraeteID = 0;
                int checkSum = 0;
                // Holds the register parsed from a 15-byte frame and stays null on every other
                // path, which is why it is only dereferenced when bCanGetSaved is set.
                DAODiagnoseRegister newDaoDiagnoseRegister = null;
                int telegrammBlock = 0;

                // The text form is used for the prefix test, the log entry and the copy kept in
                // LastEmpfangen; all field parsing below works on the raw bytes.
                string sExtra = Helpers.Message2string(byteExtra);

                // Frames whose text begins with ".8" are skipped entirely: nothing is logged,
                // stored or answered for them.
                if (!sExtra.StartsWith(".8"))
                {
                    INTError.DatEintragen("SD: " + sExtra);

                    LastEmpfangen.ReceivedData = sExtra;
                    // A running parameter transfer takes priority over an IM transfer, and both
                    // take priority over the generic parsing below. An unfinished PYF read is
                    // marked ERROR first, so that a later register-80 frame can restart it (see
                    // the check in the 15-byte branch).
                    if (ParameterStatus != Helpers.PARASTATUS.AUS) // Parameter sind in der Übertragung
                    {
                        if (PYFStatus != Helpers.PYFSTATUS.AUS)
                        {
                            PYFStatus = Helpers.PYFSTATUS.ERROR;
                        }

                        ParaReceived(byteExtra, CRCOK);
                    }
                    else if (IMStatus != Helpers.IMSTATUS.AUS)
                    {
                        if (PYFStatus != Helpers.PYFSTATUS.AUS)
                        {
                            PYFStatus = Helpers.PYFSTATUS.ERROR;
                        }

                        IMReceived(byteExtra, CRCOK);
                    }
                    else
                    {
                        // geraeteIndex stays -1 until a 15-byte frame looks the device up.
                        // telegrammBlock starts at 999 and keeps that value unless a branch reads
                        // a block number.
                        int geraeteIndex = -1;
                        telegrammBlock = 999;
                        // Byte 1 is read as an ASCII character offset from '0': '5' (0x35) gives 5
                        // and 'A' (0x41) gives 17. The 15-byte branch only accepts results from 1
                        // to 90.
                        geraeteID = byteExtra[1] - 0x30;
                        // checkSum is built from the two ASCII hex digits in bytes 2 and 3, so
                        // '2','B' gives (2 << 4) + 11 = 0x2B. It is compared with the command
                        // codes 0x2B, 0x17, 0xFF, 0x29 and 0x3B further down.
                        checkSum = (Helpers.Ascii2hex(byteExtra[2]) << 4) + Helpers.Ascii2hex(byteExtra[3]);
                        // A PYF reply needs command code 0x2B, byte 1 at or above 'A', and a CRC
                        // that the caller has already confirmed or that passes the check here. The
                        // switch then picks the handler for the area currently being read.
                        if (checkSum == 0x2B && byteExtra[1] >= 'A')
                        {
                            if (CRCOK || Helpers.PrüfeCRC(byteExtra))
                            {
                                // Each case uses break to leave only the switch, not the method,
                                // so a 25-byte PYF reply still reaches the length checks below;
                                // there, checkSum 0x2B keeps it away from HandlePara.
                                switch (PYFTeilbereich)
                                {
                                    // Area 0 answers with the device's current error number at
                                    // offset 4 and three counts at offsets 8, 12 and 16. Only
                                    // frames of exactly 25 bytes are used.
                                    case 0: // Fehlerspeicher
                                        if (byteExtra.Length == 25)
                                        {
                                            int index = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 4));
                                            int anzahl1 = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 8));
                                            int anzahl2 = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 12));
                                            int anzahl3 = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 16));

                                            // The second area is only described when both of its
                                            // counts are non-zero. If either is zero, both are
                                            // cleared so the area is treated as absent; counts 4
                                            // and 0, for example, become 0 and 0.
                                            if (anzahl2 == 0 || anzahl3 == 0)
                                            {
                                                anzahl2 = 0;
                                                anzahl3 = 0;
                                            }

                                            // The active device is flagged as having an extended
                                            // error memory whenever such a frame parses, whatever
                                            // the flow state.
                                            mDataCentral.daoFactory.GetAktivesDAOGeraetSimple().IsErwFehlerspeicher = true;

                                            // During initialisation a fresh DAOPYF is built from
                                            // the counts, ErwSpeicher is set, PYF and flow control
                                            // go idle and the memory view of the actual device is
                                            // refreshed. No further request is sent on this path.
                                            if (GetFlowControl() == EnumFlowControl.PYFInitPYF)
                                            {
                                                dAOPYF = new DAOPYF();
                                                dAOPYF.SetInfoAnzahlDatenBereich1(anzahl1);
                                                dAOPYF.SetInfoBereich2(anzahl2, anzahl3);
                                                ErwSpeicher = true;
                                                PYFStatus = Helpers.PYFSTATUS.AUS;
                                                SetFlowControl(EnumFlowControl.Nothing);
                                                dAOPYF.Info.TelegrammData = Helpers.Message2string(byteExtra).TrimStart('.').TrimEnd('.');
                                                RefreshMemory(mDataCentral.GetActualDevice());
                                            }
                                            else
                                            {
                                                // PYFStart stores the device's error number as the
                                                // starting data point and resets PYFindex_old to
                                                // 0xFFFF, so the first area-1 reply is never taken
                                                // for a repeat.
                                                if (GetFlowControl() == EnumFlowControl.PYFStart)
                                                {
                                                    dAOPYF.SetInfoAktuelleFehlerNr(index);
                                                    dAOPYF.SetInfoLesevorgang(true);
                                                    PYFindex_old = 0xFFFF;
                                                    PYFDatenpunkt = index;
                                                }
                                                else if (GetFlowControl() == EnumFlowControl.PYFPollPYF)
                                                {
                                                    // While polling, an unchanged error number means
                                                    // there is nothing new to read, so polling ends here
                                                    // without sending a command.
                                                    if (index == dAOPYF.GetInfoAktuelleFehlerNr())
                                                    {

                                                        SetFlowControl(EnumFlowControl.PYFPollFertig);
                                                        break;
                                                    }
                                                    dAOPYF.SetInfoAktuelleFehlerNr(index);
                                                    dAOPYF.SetInfoLesevorgang(true);
                                                    PYFDatenpunkt = index;
                                                }
                                                else if (GetFlowControl() == EnumFlowControl.PYFCheckFehlerNr)
                                                {
                                                    // If the device's error number matches the stored
                                                    // one, the list is finalised, PYF moves to
                                                    // ACTIVATE_DP and the timer is rearmed without
                                                    // sending anything.
                                                    if (dAOPYF.GetInfoAktuelleFehlerNr() == index)
                                                    {
                                                        dAOPYF.UpdateFehlerSpeicherliste(GetFlowControl());
                                                        RefreshMemory(mDataCentral.GetActualDevice());
                                                        PYFStatus = Helpers.PYFSTATUS.ACTIVATE_DP;
                                                        // RunLiveParaTimer is only restarted when dAOPYF has
                                                        // an extended memory object.
                                                        if (dAOPYF.ErweiterterSpeicher != null)
                                                        {
                                                            RunLiveParaTimer();
                                                        }
                                                        StartPYFTimer(WIEDERHOLZEIT);
                                                        break;
                                                    }

                                                    // With kddDataActiv false, a mismatch resets the
                                                    // memory and restarts a full read from the new
                                                    // number via PYFStart. With kddDataActiv true, the
                                                    // path falls through to the deactivate command below
                                                    // instead.
                                                    if (kddDataActiv == false)
                                                    {
                                                        SetFlowControl(EnumFlowControl.PYFStart);
                                                        dAOPYF.ResetPYFSpeicher();
                                                        dAOPYF.SetInfoAktuelleFehlerNr(index);
                                                        dAOPYF.SetInfoLesevorgang(true);
                                                        PYFDatenpunkt = index;
                                                        PYFStart();
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other flow state ignores the frame.
                                                    break;
                                                }

                                                // A start, a poll with a new number, and a mismatch
                                                // while kddDataActiv is set all end here. PYF waits
                                                // in DEACTIVATE_DP and command 23, formatted as
                                                // "17", is sent with fields 0000 0000. Its 13-byte
                                                // reply with value 0, handled further down, advances
                                                // to the next area.
                                                PYFStatus = Helpers.PYFSTATUS.DEACTIVATE_DP;
                                                sendeCommando = KENNUNG + 23.ToString("X2");

                                                sendeCommando += (0).ToString("X4") + (0).ToString("X4");

                                                // CompleteSendString finishes the frame before it is
                                                // sent, and every send in this method is followed by
                                                // rearming the PYF timer with WIEDERHOLZEIT.
                                                sendeCommando = CompleteSendString(sendeCommando);

                                                DataCentral.comm.sendDataAsync(sendeCommando);

                                                StartPYFTimer(WIEDERHOLZEIT);
                                            }
                                        }

                                        break;
                                    // Area 1 reads one error entry per reply. Replies for a data
                                    // point other than the requested PYFDatenpunkt, or shorter
                                    // than 30 bytes, are dropped without a new request.
                                    case 1:
                                        int index2 = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 4));
                                        if (index2 != PYFDatenpunkt || byteExtra.Length < 30)
                                        {
                                            break;
                                        }
                                        int hoursoperation = 0;
                                        long errorcode = 0;
                                        // The field layout depends on the device family's protocol
                                        // extensions. The plain extended layout reads hours at
                                        // offset 16 and the error code from offset 8 via
                                        // GetValue12; the 64-bit layout reads hours at 24 and a
                                        // 64-bit code via GetValue1234 at 8. With neither
                                        // extension both values stay 0 and the entry is handled as
                                        // empty.
                                        if (mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.ExtendedEventMemory))
                                        {
                                            hoursoperation = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 16));
                                            errorcode = System.Convert.ToInt32(Helpers.GetValue12(byteExtra, 8));
                                        }
                                        else if (mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.ExtendedEventMemory_64Bit))
                                        {
                                            hoursoperation = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 24));
                                            errorcode = System.Convert.ToInt64(Helpers.GetValue1234(byteExtra, 8));
                                        }
                                        // A non-zero hours or code value means the slot holds an
                                        // entry. The counts of extended records and events then
                                        // come from offsets 20/24 or 28/32, following the same
                                        // layout choice.
                                        if (hoursoperation != 0 || errorcode != 0)
                                        {
                                            int anzErweSpeicher = 0;
                                            int numEvents = 0;

                                            if (mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.ExtendedEventMemory))
                                            {
                                                anzErweSpeicher = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 20));
                                                numEvents = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 24));
                                            }
                                            else if (mDataCentral.GetActiveDAODeviceSimple().dAODeviceFamilyVersions.Protokollerweiterungen.Contains(EnumProtocolExtensions.ExtendedEventMemory_64Bit))
                                            {
                                                anzErweSpeicher = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 28));
                                                numEvents = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 32));
                                            }
                                            // A second reply for the same index is dropped before
                                            // anything is stored or sent, so a repeat cannot move
                                            // PYFDatenpunkt twice.
                                            if (index2 == PYFindex_old)
                                            {
                                                break;
                                            }
                                            // A valid new entry resets SendenWiederholung and
                                            // remembers its index before the entry and its raw
                                            // text are stored.
                                            SendenWiederholung = 0;
                                            PYFindex_old = index2;
                                            dAOPYF.SetTelegrammData(Helpers.Message2string(byteExtra).TrimStart('.').TrimEnd('.'));
                                            dAOPYF.SetPYFFehlerspeicher(index2, errorcode, hoursoperation, anzErweSpeicher, numEvents, GetFlowControl());
                                            // The data point counts down through area 1 and wraps
                                            // from 0 to the last slot during initialisation or
                                            // while new errors remain. With 10 slots, 0 is
                                            // followed by 9, then 8, and so on.
                                            if (PYFDatenpunkt == 0
                                                && (GetFlowControl() == EnumFlowControl.PYFInitPYF || dAOPYF.GetInfoAnzahlNeueFehler() > 0))
                                            {
                                                PYFDatenpunkt = dAOPYF.GetInfoAnzahlDatenBereich1() - 1;
                                            }
                                            else if (dAOPYF.GetInfoAnzahlNeueFehler() == 0)
                                            {
                                                // When no new errors remain, reading moves on to
                                                // area 2, starting at the current extended event
                                                // number. If there are no new extended events
                                                // either, it resets to area 0, point 0, and switches
                                                // to PYFCheckFehlerNr.
                                                if (dAOPYF.GetInfoAnzahlNeueErweiterteEreignisse() == 0)
                                                {
                                                    PYFDatenpunkt = 0;
                                                    PYFTeilbereich = 0;
                                                    SetFlowControl(EnumFlowControl.PYFCheckFehlerNr);
                                                }
                                                else
                                                {
                                                    PYFDatenpunkt = dAOPYF.GetInfoAktuelleErweiterteEreignisNr();
                                                    PYFTeilbereich++;
                                                }
                                            }
                                            else
                                            {
                                                PYFDatenpunkt--;
                                            }
                                        }
                                        else
                                        {
                                            // An empty slot with no errors stored at all ends the
                                            // read at once. The list is finalised and command 23
                                            // is sent with fields 0001 0000, and the break skips
                                            // the area request below. The 13-byte reply with value
                                            // 1 then completes the read.
                                            if (dAOPYF.GetInfoAnzahlFehler() == 0)
                                            {
                                                dAOPYF.UpdateFehlerSpeicherliste(GetFlowControl());
                                                RefreshMemory(mDataCentral.GetActualDevice());
                                                PYFStatus = Helpers.PYFSTATUS.ACTIVATE_DP;
                                                sendeCommando = KENNUNG + 23.ToString("X2");

                                                sendeCommando += (1).ToString("X4") + (0).ToString("X4");

                                                sendeCommando = CompleteSendString(sendeCommando);

                                                DataCentral.comm.sendDataAsync(sendeCommando);

                                                StartPYFTimer(WIEDERHOLZEIT);
                                                break;
                                            }
                                            // Otherwise an empty slot ends area 1 the same way as
                                            // running out of new errors above.
                                            if (dAOPYF.GetInfoAnzahlNeueErweiterteEreignisse() == 0)
                                            {
                                                PYFDatenpunkt = 0;
                                                PYFTeilbereich = 0;
                                                SetFlowControl(EnumFlowControl.PYFCheckFehlerNr);
                                            }
                                            else
                                            {
                                                PYFDatenpunkt = dAOPYF.GetInfoAktuelleErweiterteEreignisNr();
                                                PYFTeilbereich++;
                                            }
                                        }

                                        // Every area-1 path that was not dropped or finished sends
                                        // the next request: code 2B followed by area and data
                                        // point as four hex digits each. Area 1 and point 9, for
                                        // example, give "2B" + "0001" + "0009".
                                        sendeCommando = KENNUNG + 0x2B.ToString("X2");

                                        sendeCommando += PYFTeilbereich.ToString("X4") + PYFDatenpunkt.ToString("X4");

                                        sendeCommando = CompleteSendString(sendeCommando);

                                        DataCentral.comm.sendDataAsync(sendeCommando);

                                        StartPYFTimer(WIEDERHOLZEIT);
                                        break;
                                    // Area 2 reads one extended record per reply, with the same
                                    // data-point and 30-byte checks as area 1.
                                    case 2:
                                        int index3 = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, 4));
                                        if (index3 != PYFDatenpunkt || byteExtra.Length < 30)
                                        {
                                            break;
                                        }
                                        SendenWiederholung = 0;
                                        // One value is read per sensor counted for area 2,
                                        // stepping by 4 from offset 8, so three sensors use
                                        // offsets 8, 12 and 16.
                                        int[] sensors = new int[dAOPYF.GetInfoAnzahlSensorenBereich2()];
                                        int z = 8;
                                        for (int i = 0; i < dAOPYF.GetInfoAnzahlSensorenBereich2(); i++)
                                        {
                                            sensors[i] = System.Convert.ToInt32(Helpers.GetValue1(byteExtra, z));
                                            z += 4;
                                        }
                                        dAOPYF.SetErwTelegrammData(PYFDatenpunkt, Helpers.Message2string(byteExtra).TrimStart('.').TrimEnd('.'));
                                        dAOPYF.SetPYFErweiterterSpeicher(PYFDatenpunkt, index3, sensors);
                                        // The data point counts down and wraps from 0 to the last
                                        // slot of area 2, as in area 1.
                                        if (PYFDatenpunkt == 0)
                                        {
                                            PYFDatenpunkt = dAOPYF.GetInfoAnzahlDatenBereich2() - 1;
                                        }
                                        else
                                        {
                                            PYFDatenpunkt--;
                                        }
                                        // Once no new extended events remain, the point computed
                                        // above is discarded and reading returns to area 0 in
                                        // PYFCheckFehlerNr. The request sent below then asks for
                                        // area 0000, point 0000.
                                        if (dAOPYF.GetInfoAnzahlNeueErweiterteEreignisse() == 0)
                                        {
                                            PYFDatenpunkt = 0;
                                            PYFTeilbereich = 0;
                                            SetFlowControl(EnumFlowControl.PYFCheckFehlerNr);
                                        }
                                        sendeCommando = KENNUNG + 0x2B.ToString("X2");

                                        sendeCommando += PYFTeilbereich.ToString("X4") + PYFDatenpunkt.ToString("X4");

                                        sendeCommando = CompleteSendString(sendeCommando);

                                        DataCentral.comm.sendDataAsync(sendeCommando);

                                        StartPYFTimer(WIEDERHOLZEIT);
                                        break;
                                    default:
                                        // An area outside 0 to 2 is only logged: no request is
                                        // sent and the timer is not rearmed.
                                        INTError.DatEintragen("PYF ungültiger Teilbereich " + PYFTeilbereich + ": " + Helpers.Message2string(byteExtra));
                                        break;
                                }
                            }
                        }

                        // A 25-byte frame carries a block number at offset 4 and one value at
                        // offset 8. This check also runs for the PYF replies handled above.
                        if (byteExtra.Length == 25)
                        {
                            // checkSum is recomputed from bytes 2 and 3 and gives the same result
                            // as before.
                            checkSum = (Helpers.Ascii2hex(byteExtra[2]) << 4) + Helpers.Ascii2hex(byteExtra[3]);
                            if (CRCOK || Helpers.PrüfeCRC(byteExtra))
                            {
                                telegrammBlock = (int)Helpers.GetValue1(byteExtra, 4);
                                // Blocks 510, 512 and 515 set JumpInTime, and block 927 sets
                                // PASSWORT and raises PWResponse; these are stored even under
                                // command 0x2B. Any other block reaches HandlePara only when the
                                // command is not 0x2B.
                                if (telegrammBlock == 510 || telegrammBlock == 512 || telegrammBlock == 515)
                                {
                                    JumpInTime = (int)Helpers.GetValue1(byteExtra, 8);
                                }
                                else if (telegrammBlock == 927)
                                {
                                    PASSWORT = (int)Helpers.GetValue1(byteExtra, 8);
                                    PWResponse = true;
                                }
                                else if (checkSum != 0x2B)
                                {
                                    // Values are decoded for device index 0 only, using the
                                    // current Fahrenheit setting.
                                    HandlePara(0, telegrammBlock, byteExtra, Helpers.isFahrenheit, mustNew);
                                    int index4 = ListeParaInDatenanzeige.IndexOf(telegrammBlock);
                                    // A live value is only updated when three conditions hold: the
                                    // block is still pending in ListeParaInDatenanzeige, it is the
                                    // last requested live ID (LiveParaLetzteID), and no PYF screen
                                    // is active. The block is then removed from the pending list
                                    // and RequestParaInDataDisplay is called for it with false
                                    // before the LiveParameters entry is updated.
                                    if (index4 != -1 && telegrammBlock == LiveParaLetzteID && IsPYFButtonActive==false)
                                    {
                                        ListeParaInDatenanzeige.RemoveAt(index4);
                                        RequestParaInDataDisplay(telegrammBlock, false);
                                        int index5 = LiveParameters.FindIndex(num => num.ParameterID == telegrammBlock);
                                        if (index5 > -1)
                                        {
                                            LiveParameters[index5].Value =
                                                new DAOLiveParameter(telegrammBlock, (int)Helpers.GetValue1(byteExtra, 8)).Value;
                                            LiveParameters[index5].TelegrammData = Helpers.Message2string(byteExtra).TrimStart('.').TrimEnd('.');
                                        }
                                    }
                                }
                            }
                        }
                        else if (byteExtra.Length > 25) // 28 Stellen für Fernometer-Seriennummer
                        {
                            if (CRCOK || Helpers.PrüfeCRC(byteExtra))
                            {
                                telegrammBlock = (int)Helpers.GetValue1(byteExtra, 4);
                                string wert = "";
                                if (Helpers.GetValue(byteExtra, 8, 2) == "st")
                                {
                                    int size = byteExtra.Length - (20 + 5);
                                    wert = Helpers.GetValue(byteExtra, 20, size);
                                    HandlePara(0, telegrammBlock, wert, Helpers.isFahrenheit, mustNew);
                                    // Block 894 is also stored in LiveParameter.kundenSN and sets
                                    // kundenSNsend; block 926 is stored as PE_Filenummer of the
                                    // actual device.
                                    if (telegrammBlock == 894)
                                    {
                                        kundenSNsend = true;
                                        LiveParameter.kundenSN = wert;
                                    }
                                    else if (telegrammBlock == 926)
                                    {
                                        mDataCentral.GetDAOGeraetSimpleAtIndex(mDataCentral.GetActualDevice()).dAODevice.PE_Filenummer = wert;
                                    }
                                    // The live value is updated under the same three conditions as
                                    // for numeric values, here with the text itself.
                                    int index6 = ListeParaInDatenanzeige.IndexOf(telegrammBlock);
                                    if (index6 != -1 && telegrammBlock == LiveParaLetzteID && IsPYFButtonActive == false)
                                    {
                                        ListeParaInDatenanzeige.RemoveAt(index6);
                                        RequestParaInDataDisplay(telegrammBlock, false);
                                        int index7 = LiveParameters.FindIndex(num => num.ParameterID == telegrammBlock);
                                        if (index7 > -1)
                                        {
                                            LiveParameters[index7].Value = wert;
                                            LiveParameters[index7].TelegrammData = Helpers.Message2string(byteExtra).TrimStart('.').TrimEnd('.');
                                        }
                                    }
                                }
                            }
                        }
                        else if (byteExtra.Length == 15)
                        {
                            // A 15-byte frame holds one diagnostic register for the device whose
                            // ID is in byte 1. A geraeteIndex of -1 is treated below as an unknown
                            // device, which is then added.
                            geraeteIndex = mDataCentral.GetDeviceIndexWithID(geraeteID);

                            // Because | binds tighter than &&, the frame passes when three things
                            // hold: byte 14 is 13 (carriage return), either the LRC check returns
                            // 0 or the caller reported CRCOK, and the device ID lies from 1 to 90.
                            if (byteExtra[14] == 13 && Helpers.CheckLRC(byteExtra) == 0 |
                                CRCOK && geraeteID > 0 && geraeteID < 91)
                            {
                                newDaoDiagnoseRegister = new DAODiagnoseRegister(byteExtra);
                                telegrammBlock = newDaoDiagnoseRegister.GetIndex();
                                // A register index outside 0 to REGISTERS - 1 is counted as an LRC
                                // error with code "3".
                                if (telegrammBlock >= 0 && telegrammBlock <= Helpers.REGISTERS - 1)
                                {
                                    // TelegrammKennung holds a state per device ID. Below
                                    // TELEGRAMMSTATUS_DEAKTIV the frame is stored, above it the
                                    // ID's counter advances, and equal to it the frame is rejected
                                    // as a frame error with code "2".
                                    if (TelegrammKennung[geraeteID] < Helpers.TELEGRAMMSTATUS_DEAKTIV)
                                    {
                                        // An accepted ID with no device entry gets one: a fixed
                                        // command string is sent, then the device is added and
                                        // becomes the actual device.
                                        if (geraeteIndex == -1)
                                        {
                                            INTError.DatEintragen("Add new Device: " + geraeteID);
                                            DataCentral.comm.sendDataAsync("E3C000000000C9F"); // Visu_ID = pv0000 (Datenmodus)
                                            geraeteIndex = mDataCentral.AddNewDeviceSimpleWithID(geraeteID);
                                            mDataCentral.SetActualDevice(geraeteIndex);
                                        }
                                        // If register 1 already holds a value other than
                                        // long.MaxValue and the new frame carries a different one,
                                        // this device's memory is cleared with ClearMMemory before
                                        // the new register is stored.
                                        if (mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(
                                                telegrammBlock) != null
                                            && telegrammBlock == 1 && mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex)
                                                .GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue() != long.MaxValue && mDataCentral
                                                .daoFactory.GetDAORohdatenAtIndex(geraeteIndex)
                                                .GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue() != newDaoDiagnoseRegister
                                                .GetValue())
                                        {
                                            ClearMMemory(geraeteIndex);
                                        }

                                        // The new register replaces the stored one at its index.
                                        // Later steps, including HandleTelegramm, read it from
                                        // there.
                                        mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex)
                                            .SetDiagnoseRegisterAtIndex(telegrammBlock, newDaoDiagnoseRegister);

                                        // While an extended memory exists, register 80 is compared
                                        // with the PYF error number. After a completed read, a
                                        // different number starts PollPYF unless the flow is
                                        // ParaPDFFertig. After a read left in PYFSTATUS.ERROR and
                                        // never finished, the read restarts through PYFStart.
                                        if (telegrammBlock == 80 && ErwSpeicher)
                                        {
                                            if (dAOPYF.GetInfoFertigGelesen())
                                            {
                                                if (Convert.ToInt32(newDaoDiagnoseRegister.GetValue1())
                                                    != dAOPYF.GetInfoAktuelleFehlerNr()
                                                    && GetFlowControl() != EnumFlowControl.ParaPDFFertig)
                                                {
                                                    PollPYF();
                                                }
                                            }
                                            else if (PYFStatus == Helpers.PYFSTATUS.ERROR
                                                     && !dAOPYF.GetInfoFertigGelesen())
                                            {
                                                SetFlowControl(EnumFlowControl.PYFStart);
                                                PYFStart();
                                            }
                                        }
                                        AddAnzahlTelegramme();
                                        bCanGetSaved = true;
                                    }
                                    else if (TelegrammKennung[geraeteID] > Helpers.TELEGRAMMSTATUS_DEAKTIV)
                                    {
                                        // For an ID still being counted, each frame raises its
                                        // counter. Once the counter passes
                                        // TELEGRAMMSTATUS_ERKANNT, the ID receives the number of
                                        // IDs currently below TELEGRAMMSTATUS_DEAKTIV. If that
                                        // number is above 2, every ID above
                                        // TELEGRAMMSTATUS_DEAKTIV is set to it.
                                        TelegrammKennung[geraeteID]++;
                                        if (TelegrammKennung[geraeteID] > Helpers.TELEGRAMMSTATUS_ERKANNT)
                                        {
                                            int num5 = 0;
                                            for (int i = 0; i < TelegrammKennung.Length; i++)
                                            {
                                                if (TelegrammKennung[i] < Helpers.TELEGRAMMSTATUS_DEAKTIV)
                                                {
                                                    num5++;
                                                }
                                            }

                                            TelegrammKennung[geraeteID] = num5;
                                            if (num5 > 2)
                                            {
                                                for (int i = 0; i < TelegrammKennung.Length; i++)
                                                {
                                                    if (TelegrammKennung[i] > Helpers.TELEGRAMMSTATUS_DEAKTIV)
                                                    {
                                                        TelegrammKennung[i] = Helpers.TELEGRAMMSTATUS_DEAKTIV;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        AddReceivingFrameError(byteExtra, "2");
                                    }
                                }
                                else
                                {
                                    AddReceivingLRCError(byteExtra, "3");
                                }
                            }
                            else
                            {
                                AddReceivingLRCError(byteExtra, "1");
                            }
                            // HandleTelegramm runs only for stored registers. It treats the block
                            // as new when mustNew is set or the register reports GetIsValue.
                            if (bCanGetSaved)
                            {
                                HandleTelegramm(geraeteIndex, telegrammBlock, mustNew || newDaoDiagnoseRegister.GetIsValue());
                            }
                        }
                        else if (byteExtra.Length == 13)
                        {
                            // A 13-byte frame with code 0x17 answers the command 23 sent above;
                            // the field at offset 4 gives the switched state.
                            checkSum = (Helpers.Ascii2hex(byteExtra[2]) << 4) + Helpers.Ascii2hex(byteExtra[3]);
                            if (checkSum == 0x17)
                            {
                                long num2 = (int)Helpers.GetValue1(byteExtra, 4);
                                if (num2 == 0)
                                {
                                    // Value 0 is only acted on while PYF waits in DEACTIVATE_DP.
                                    // The area advances by one, PYF reads in LESEN, and the first
                                    // request for that area is sent with the current
                                    // PYFDatenpunkt. From area 0, this opens area 1 at the error
                                    // number recorded by PYFStart, polling or a restart.
                                    if (PYFStatus == Helpers.PYFSTATUS.DEACTIVATE_DP)
                                    { // wirklich abschalten
                                        DP_Activ = false;
                                        PYFTeilbereich++;
                                        PYFStatus = Helpers.PYFSTATUS.LESEN;
                                        sendeCommando = KENNUNG + 0x2B.ToString("X2");

                                        sendeCommando += PYFTeilbereich.ToString("X4") + PYFDatenpunkt.ToString("X4");

                                        sendeCommando = CompleteSendString(sendeCommando);

                                        DataCentral.comm.sendDataAsync(sendeCommando);

                                        StartPYFTimer(WIEDERHOLZEIT);
                                    }
                                }
                                else if (num2 == 1 && PYFStatus == Helpers.PYFSTATUS.ACTIVATE_DP)
                                {
                                    // Value 1 while waiting in ACTIVATE_DP completes the PYF read:
                                    // the read flag is cleared, the memory is marked fully read,
                                    // and PYF and flow control return to idle.
                                    DP_Activ = true;
                                    dAOPYF.SetInfoLesevorgang(false);
                                    dAOPYF.SetInfoFertigGelesen(true);
                                    SetFlowControl(EnumFlowControl.Nothing);
                                    PYFStatus = Helpers.PYFSTATUS.AUS;
                                }
                            }
                        }
                        else if (checkSum == 0xFF && Helpers.GetValue1(byteExtra, 4) == 2007)
                        {
                            // The branches from here on are reached only by frames shorter than 25
                            // bytes other than 13 and 15. Code 0xFF with 2007 at offset 4, or
                            // codes 0x29 and 0x3B, set SyncStatus to AUS.
                            SyncStatus = Helpers.SYNCSTATUS.AUS;
                        }
                        else if (checkSum == 0x29 | checkSum == 0x3B)
                        {
                            SyncStatus = Helpers.SYNCSTATUS.AUS;
                        }
                        else
                        {
                            // Code 0xFF with 3000 or 3001 at offset 4 names a block at offset 12,
                            // which is requested again with true while no PYF screen is active.
                            // Every frame reaching this branch, that one included, is still logged
                            // as a frame error with code "4".
                            if (checkSum == 0xFF)
                            {
                                if (Helpers.GetValue1(byteExtra, 4) == 3000L | Helpers.GetValue1(byteExtra, 4) == 3001L)
                                {
                                    // no PYF active
                                    if (IsPYFButtonActive == false)
                                    {
                                        telegrammBlock = (int)Helpers.GetValue1(byteExtra, 12);

                                        RequestParaInDataDisplay(telegrammBlock, true);
                                    }
                                }
                            }
                            AddReceivingFrameError(byteExtra, "4");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so any state changed before the failure
                // stays in place.
                INTError.ErrEintrag(TAG + ".SaveData", ex);
            }
        }

        /// <summary>
        /// Returns the PA (parameter) data block for the actively connected device.
        /// </summary>
        public DAOParaRegister[] GetParaData()
        {
            // The register array is read from device index 0, whichever device is actual. The
            // result is null when the lookup throws, and also when the array itself is null.
            try
            {
                return mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".GetParaData", e);
            }
            return null;
        }

        /// <summary>
        /// Clears the PA (parameter) data block for the actively connected device.
        /// </summary>
        public void ClearParaData()
        {
            try
            {
                // Setting the array on device index 0 to null discards it; GetParaData then
                // returns null.
                mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(0).dAOParaRegister = null;
            }
            catch (Exception e)
            {
                INTError.ErrEintrag(TAG + ".ClearParaData", e);
            }
        }


        /// <summary>
        /// Processes a complete telegram block after a device has responded; updates device/firmware info and refreshes display pages when new telegrams arrive.
        /// </summary>
        private void HandleTelegramm(int geraeteIndex, int telegrammBlock, bool isNew)
        {
            // isNew decides whether the version, build and page handling run for this block.
            // SaveData passes mustNew or the register's GetIsValue.
            try
            {
                // Block 13 is always treated as new, so it reaches HandleTelegramBlock on every
                // arrival, subject to the Visu_ID check at the end.
                if (telegrammBlock == 13) // 0D: Betriebsstunden Gerät (Stunden) *60 +Min
                {
                    isNew = true;
                }

                // Each arrival of block 82 increments the device's LapCounter, whether or not it
                // is new.
                if (telegrammBlock == 82)
                {
                    mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex).LapCounter++;
                }

                // Blocks 0, 1, 7 and 9 share the detection steps. While the device's Visu_ID
                // equals MAXZAEHLER the telegram timer is started again, and once
                // NeccessaryTelegramsOccurred is true with at most one device, detection stops and
                // the device's telegrams are set.
                if (telegrammBlock == 0)
                {
                    if (mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID == Helpers.MAXZAEHLER)
                    {
                        INTError.DatEintragen("Telegramm Timer: 0");
                        StartTelegramTimer();
                    }
                    if (NeccessaryTelegramsOccurred() && mDataCentral.GetNumberDevices() <= 1)
                    {
                        tTelegrammDetectionRunning = false;
                        mDataCentral.SetDAODeviceSimpleTelegrams(geraeteIndex);
                    }
                    // Block 0 also paces live parameters. With no display requests pending and
                    // live data started, each block-0 frame decrements LiveParaRefreshCounter;
                    // when it reaches 0, the live values of the actual device are updated and the
                    // counter is reset.
                    if (ListeParaInDatenanzeige.Count == 0 && LiveParaStarted)
                    {
                        LiveParaRefreshCounter--;
                        if (LiveParaRefreshCounter == 0)
                        {
                            UpdateLiveParameter(mDataCentral.GetActualDevice());
                            ResetLiveParaRefreshCounter();
                        }
                    }
                    // The live-parameter timer is restarted on each block 0 unless IsWaitActive is
                    // set.
                    if (!IsWaitActive)
                    {
                        RunLiveParaTimer();
                    }
                }
                else if (telegrammBlock == 1)
                {
                    if (mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID == Helpers.MAXZAEHLER)
                    {
                        INTError.DatEintragen("Telegramm Timer: 1");
                        StartTelegramTimer();
                    }
                    if (NeccessaryTelegramsOccurred() && mDataCentral.GetNumberDevices() <= 1)
                    {
                        tTelegrammDetectionRunning = false;
                        mDataCentral.SetDAODeviceSimpleTelegrams(geraeteIndex);
                    }
                }
                else if (telegrammBlock == 7 & isNew) // 07: Geräteindex
                {
                    #region Geräteindex

                    // The first value of register 7 holds major and minor in its low 16 bits.
                    // 0x0312, for example, gives major (0x0312 & 0xFF00) >> 8 = 3 and minor 0x12 =
                    // 18.
                    DAODeviceRawData index =
                        mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex);
                    DAODeviceSimpleNew dAODeviceSimpleNew = mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex);
                    long value =
                        index.GetDiagnoseRegisterAtIndex(7).GetValue1();
                    // Without a valid register 254, the build part is kept from the existing
                    // DeviceVersion, or set to 0 when none exists. With a valid one, register
                    // 254's value becomes the build.
                    if (!index.GetDiagnoseRegisterAtIndex(254).GetIsValue())
                    {
                        // old firmware without build nr
                        if (dAODeviceSimpleNew.DeviceVersion != null)
                        {
                            // Convert.ToInt16 throws for values above 32767. The catch below logs
                            // this, and DeviceVersion then keeps its previous value.
                            dAODeviceSimpleNew.DeviceVersion = new Version(Convert.ToInt16((long)(65280uL & (ulong)value) >> 8),
                                Convert.ToInt16((long)(255uL & (ulong)value)), dAODeviceSimpleNew.DeviceVersion.Build);
                        }
                        else
                        {
                            dAODeviceSimpleNew.DeviceVersion = new Version(Convert.ToInt16((long)(65280uL & (ulong)value) >> 8),
                                Convert.ToInt16((long)(255uL & (ulong)value)), 0);
                        }
                    }
                    else
                    {
                        // new firmware with nr (16 bit)
                        dAODeviceSimpleNew.DeviceVersion = new Version(Convert.ToInt16((long)(65280uL & (ulong)value) >> 8),
                            Convert.ToInt16((long)(255uL & (ulong)value)),
                            Convert.ToInt16(index.GetDiagnoseRegisterAtIndex(254).GetValue()));
                    }
                    // The resulting version is published to
                    // ExtendedDevBinding.TextFirmwareVersion_AE.
                    ExtendedDevBinding.TextFirmwareVersion_AE = dAODeviceSimpleNew.DeviceVersion;

                    if (mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID == Helpers.MAXZAEHLER)
                    {
                        INTError.DatEintragen("Telegramm Timer: 7");
                        StartTelegramTimer();
                    }

                    if (NeccessaryTelegramsOccurred() && mDataCentral.GetNumberDevices() <= 1)
                    {
                        tTelegrammDetectionRunning = false;
                        mDataCentral.SetDAODeviceSimpleTelegrams(geraeteIndex);
                    }

                    #endregion
                }
                else if (telegrammBlock == 254 & isNew) // FE Build Nr und Datum
                {
                    #region Build Nr. + Bild-Datum

                    // Block 254 builds the same version with register 254's first value as the
                    // build when register 7 is valid, and 0.0.build otherwise. The build is also
                    // stored as text in DiagnoseBuildNr and TextFirmwareBuildNr_AE.
                    DAODeviceRawData index =
                        mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex);
                    DAODeviceSimpleNew dAODeviceSimpleNew = mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex);

                    long value =
                        index.GetDiagnoseRegisterAtIndex(7).GetValue1();
                    long value2 = index.GetDiagnoseRegisterAtIndex(254).GetValue1();
                    if (index.GetDiagnoseRegisterAtIndex(7).GetIsValue())
                    {
                        dAODeviceSimpleNew.DeviceVersion = new Version(Convert.ToInt16((long)(65280uL & (ulong)value) >> 8),
                            Convert.ToInt16((long)(255uL & (ulong)value)),
                            Convert.ToInt16(value2));
                    }
                    else
                    {
                        dAODeviceSimpleNew.DeviceVersion = new Version(0, 0, Convert.ToInt16(value2));
                    }
                    dAODeviceSimpleNew.dAODevice.DiagnoseBuildNr = value2.ToString();
                    ExtendedDevBinding.TextFirmwareBuildNr_AE = value2.ToString();

                    #endregion
                }
                else if (telegrammBlock == 9) // 09: Geräte Nr
                {
                    // Block 9 only runs the detection steps it shares with blocks 0, 1 and 7.
                    if (mDataCentral.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID == Helpers.MAXZAEHLER)
                    {
                        INTError.DatEintragen("Telegramm Timer: 9");
                        StartTelegramTimer();
                    }
                    if (NeccessaryTelegramsOccurred() && mDataCentral.GetNumberDevices() <= 1)
                    {
                        tTelegrammDetectionRunning = false;
                        mDataCentral.SetDAODeviceSimpleTelegrams(geraeteIndex);
                    }
                }
                else if (telegrammBlock == 207 & isNew || telegrammBlock == 25)
                {
                    // Block 25, or block 207 when new, recomputes with IdUnitToUnitText the unit
                    // text of every displayed value on this device whose unit is Berechnung4 or
                    // Berechnung4_p.
                    if (mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages != null)
                    {
                        foreach (DAOPage allpage in mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages)
                        {
                            foreach (DAODisplayValue wert in allpage.werte)
                            {
                                TelegrammInfo telegrammInfoZuID =
                                    mDataCentral.diagnosticDB.GetTelegrammInfoZuID(wert.id);
                                if (telegrammInfoZuID.Einheit_ID == (int)EnumUnit.Berechnung4 || telegrammInfoZuID.Einheit_ID == (int)EnumUnit.Berechnung4_p)
                                {
                                    wert.Einheit = mDataCentral.IdUnitToUnitText(telegrammInfoZuID.Einheit_ID,
                                        geraeteIndex);
                                }
                            }
                        }
                    }

                }
                // New blocks of a device whose Visu_ID is not MAXZAEHLER are pushed to the
                // display. The current block is handled after any first page fill, so on that
                // first fill it can be processed twice.
                if (isNew && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID != Helpers.MAXZAEHLER)
                {
                    // With no pages yet, the pages are filled first. Every register holding a
                    // value, indexes 0 to 255, is then replayed through HandleTelegramBlock, and
                    // live data is initialised for the device.
                    if (mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages == null
                        || mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages.Count == 0)
                    {
                        SeitenFuellen(geraeteIndex);
                        for (int i = 0; i < 256; i++) // RegisterCompleted
                        {
                            if (mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData
                                .GetDiagnoseRegisterAtIndex(i).GetIsValue())
                            {
                                HandleTelegramBlock(geraeteIndex, i);
                            }
                        }

                        mDataCentral.InitLiveData(geraeteIndex);
                    }


                    HandleTelegramBlock(geraeteIndex, telegrammBlock);

                }
            }
            catch (Exception ex)
            {
                // Errors are logged under TAG + ".HandleTelegramm"; steps already done for the
                // block stay in effect.
                INTError.ErrEintrag(TAG + ".HandleTelegramm", ex);
            }
        }

        /// <summary>
        ///  Decodes an incoming parameter (PA) block into its display representation
        /// </summary>
        private void HandlePara(int geraeteIndex, int telegrammBlock, byte[] byteExtra, bool isFahrenheit, bool isNew)
        {
            try
            {
                // Nothing is decoded until at least one device exists and device geraeteIndex has
                // pages. SaveData always passes index 0.
                if (mDataCentral.daoFactory.GetDAOGeraeteAnzahl() > 0
                && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages != null)
                {
                    foreach (DAOPage allpage in mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOPages)
                    {
                        foreach (DAODisplayValue wert in allpage.werte)
                        {
                            // Every display value mapped to this block is updated, not just the
                            // first, across all pages.
                            if (wert.TelegrammBlock == telegrammBlock)
                            {
                                TelegrammInfo telegrammInfoZuID;
                                telegrammInfoZuID = mDataCentral.diagnosticDB.GetTelegrammInfoZuID(wert.id);
                                // Only entries whose TelegrammInfo has Tel_Val 10 are written. The
                                // timestamp is set to the current ticks, the raw number at offset
                                // 8 is formatted by HandleDisplayValue, and the unit text is
                                // refreshed.
                                if (telegrammInfoZuID.Tel_Val == 10)
                                {
                                    wert.timestamp = DateTime.Now.Ticks;
                                    wert.Wert = HandleDisplayValue(geraeteIndex, telegrammInfoZuID, wert, (int)Helpers.GetValue1(byteExtra, 8));
                                    wert.Einheit = mDataCentral.IdUnitToUnitText(telegrammInfoZuID.Einheit_ID, geraeteIndex);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".HandlePara", ex);
            }
        }
    }
}
