/*
 * Turns paired diagnostic registers into entries of a 20-slot error list on a display value, and
 * runs a one-shot detection timer that registers simple telegrams for the connected devices.
 * HandleFehlerTelegramm reads raw register values by block index. Even blocks supply the error
 * code and time offset, odd blocks supply the extra memory and motor timing bits, and both blocks
 * of a pair land in the same slot. The list is built lazily by InitErrorList on first use.
 * StartTelegramTimer sets a flag that OnTelegramDetectionTick clears, so each start leads to at
 * most one round of work.
 */
using System.Collections.ObjectModel;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;
using AndroidDeviceInfo = Microsoft.Maui.Devices.DeviceInfo;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Slot index is (telegrammBlock - 0x50) / 2 with integer division, so blocks 0x52 and 0x53
        /// both write slot 1. Blocks below 0x50 or above 0x77 fall outside the 20 slots; ElementAt
        /// then throws, and the catch below logs it.
        /// </summary>
        private void HandleFehlerTelegramm(int geraeteIndex, TelegrammInfo info, DAODisplayValue w, int telegrammBlock)
        {
            try
            {
                // Builds the 20 empty entries on first use so that ElementAt has a slot to write
                // into.
                if (w.ErrorData == null)
                {
                    InitErrorList(w);
                }

                // An even block starts a pair because 0x50 is even; it carries the error code in
                // value 1 and a time offset in value 2.
                if (telegrammBlock % 2 == 0)
                {

                    int fehlercode = (int)mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1();
                    int fehleroffset = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();
                    int Position = (telegrammBlock - 0x50) / 2;

                    // Recomputes only when the code has changed or the slot still shows "--" as
                    // its time, so repeated identical telegrams do not shift the stored
                    // timestamps.
                    if (w.ErrorData.ElementAt(Position).ErrorCode != fehlercode.ToString() || w.ErrorData.ElementAt(Position).TimeAbsolut == "--") // wenn im Wert ein Wechsel auftritt,
                    {
                        w.ErrorData.ElementAt(Position).ErrorCode = fehlercode.ToString();
                        // Fehlerspeicher uses the past-time helpers and Fehlerspeicher_kont uses
                        // the _future variants; any other display type only gets the new code and
                        // its details.
                        if (w.anzeigeTyp == Convert.ToInt32(EnumDisplayTyp.Fehlerspeicher))
                        {
                            mDataCentral.SetTimeDiff(w.ErrorData.ElementAt(Position), fehleroffset);
                            mDataCentral.SetTimeAbsolut(Position, fehleroffset, w.ErrorData, geraeteIndex);

                        }
                        else if (w.anzeigeTyp == Convert.ToInt32(EnumDisplayTyp.Fehlerspeicher_kont))
                        {
                            mDataCentral.SetTimeDiff_future(w.ErrorData.ElementAt(Position), fehleroffset);
                            mDataCentral.SetTimeAbsolut_future(Position, fehleroffset, w.ErrorData, geraeteIndex);
                        }

                        // Runs after the code and times are set, so the details are built from the
                        // updated entry.
                        mDataCentral.SetErrorDetails(w.ErrorData.ElementAt(Position), info.DP_ID, telegrammBlock);
                    }

                }

                else
                {
                    // An odd block completes the pair: value 1 is the extra memory word, value 2
                    // holds the motor timing bits.
                    int zusatzspeicher = (int)mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue1();
                    int position = (telegrammBlock - 0x50) / 2;

                    // Four hex digits with the high byte first, e.g. 0x1A2B gives "1A2B"; details
                    // are rebuilt only when this text differs from the stored one.
                    string zusatzspeicherhex = Helpers.GetHighByte(zusatzspeicher).ToString("X2") + Helpers.GetLowByte(zusatzspeicher).ToString("X2");

                    if (w.ErrorData.ElementAt(position).Zusatzspeicher != zusatzspeicherhex)
                    {
                        w.ErrorData.ElementAt(position).Zusatzspeicher = zusatzspeicherhex;
                        mDataCentral.SetErrorDetails(w.ErrorData.ElementAt(position), info.DP_ID, telegrammBlock);
                    }

                    zusatzspeicher = mDataCentral.daoFactory.GetDAORohdatenAtIndex(geraeteIndex).GetDiagnoseRegisterAtIndex(telegrammBlock).GetValue2();
                    // When value 2 is zero, no timing text is built and the slot keeps its earlier
                    // Zeitverhalten.
                    if (zusatzspeicher > 0)
                    {
                        // Bits 8–14 count fifths of a second, e.g. 0x0A00 gives 10 / 5 = 2.0 and
                        // "2.0s". The maximum of 0x7F gives 25.4, which is shown as ">25s".
                        double am = ((zusatzspeicher & 0x7F00) >> 8) / 5.0;
                        string MotorLaeuftText = am.ToString("#0.0", System.Globalization.CultureInfo.InvariantCulture) + "s";
                        if (MotorLaeuftText == "25.4s") { MotorLaeuftText = ">25s"; }
                        // Bits 0–6 give the standstill time on the same fifth-of-a-second scale,
                        // with the same ">25s" cap.
                        am = (zusatzspeicher & 0x007F) / 5.0;
                        string MotorStehtText = am.ToString("#0.0", System.Globalization.CultureInfo.InvariantCulture) + "s";
                        if (MotorStehtText == "25.4s") { MotorStehtText = ">25s"; }
                        string ZeitverhaltenText;
                        // Bit 7 and bit 15 pick the phrase. Both set: motor runs. Bit 7 only:
                        // start phase. Bit 15 only: stop phase. Neither: motor stands. In every
                        // branch the "before" clause for the other duration is added only when
                        // that duration is not "0.0s".
                        if ((zusatzspeicher & 0x0080) > 0 && (zusatzspeicher & 0x8000) > 0)
                        {
                            ZeitverhaltenText = mDataCentral.GetLocalizedString("Motor runs") + " " + MotorLaeuftText;
                            if (MotorStehtText != "0.0s")
                            {
                                ZeitverhaltenText = ZeitverhaltenText + ", " + mDataCentral.GetLocalizedString("before") + " " + MotorStehtText + " " + mDataCentral.GetLocalizedString("Motor stands");
                            }
                        }
                        else if ((zusatzspeicher & 0x0080) > 0 && (zusatzspeicher & 0x8000) == 0)
                        {
                            ZeitverhaltenText = mDataCentral.GetLocalizedString("Startphase") + ", " + MotorStehtText + " " + mDataCentral.GetLocalizedString("Motor stands");
                            if (MotorLaeuftText != "0.0s")
                            {
                                ZeitverhaltenText = ZeitverhaltenText + ", " + mDataCentral.GetLocalizedString("before") + " " + MotorLaeuftText + " " + mDataCentral.GetLocalizedString("Motor runs");
                            }
                        }
                        else if ((zusatzspeicher & 0x0080) == 0 && (zusatzspeicher & 0x8000) > 0)
                        {
                            ZeitverhaltenText = mDataCentral.GetLocalizedString("Stopphase") + ", " + MotorLaeuftText + " " + mDataCentral.GetLocalizedString("Motor runs");
                            if (MotorStehtText != "0.0s")
                            {
                                ZeitverhaltenText = ZeitverhaltenText + ", " + mDataCentral.GetLocalizedString("before") + " " + MotorStehtText + " " + mDataCentral.GetLocalizedString("Motor stands");
                            }
                        }
                        else
                        {
                            ZeitverhaltenText = mDataCentral.GetLocalizedString("Motor stands") + " " + MotorStehtText;
                            if (MotorLaeuftText != "0.0s")
                            {
                                ZeitverhaltenText = ZeitverhaltenText + ", " + mDataCentral.GetLocalizedString("before") + " " + MotorLaeuftText + " " + mDataCentral.GetLocalizedString("Motor runs");
                            }
                        }
                        // Only this field of the slot changes here; SetErrorDetails is not called
                        // again after the timing text is set.
                        w.ErrorData.ElementAt(position).Zeitverhalten = ZeitverhaltenText;
                    }
                }
            }
            catch (Exception t)
            {
                // Errors are logged and not rethrown, so changes already made to the slot stay in
                // place.
                INTError.ErrEintrag(TAG + ".HandleFehlerTelegramm", t);
            }
        }
        /// <summary>
        /// Starts the detection timer with a 33-second interval unless the flag shows it is already
        /// running, so repeated calls do not restart the countdown.
        /// </summary>
        private void StartTelegramTimer()
        {

            try
            {
                if (!tTelegrammDetectionRunning)
                {
                    INTError.DatEintragen("Start Telegrammtimer");
                    TelDetectionDispatcherTimer.Interval = TimeSpan.FromSeconds(33);
                    TelDetectionDispatcherTimer.Start();
                    tTelegrammDetectionRunning = true;
                }
                else
                {
                    INTError.DatEintragen("Telegramtimer Running");
                }
            }
            catch (Exception t)
            {
                INTError.ErrEintrag(TAG + ".StartTelegramTimer", t);
            }
        }

        /// <summary>
        /// Does its work only while the flag is set and clears it first, so a later tick does
        /// nothing until StartTelegramTimer runs again. With one device it uses the current device
        /// index; with several it registers indices 0 to n-1; with none it does nothing. It returns
        /// false on every path.
        /// </summary>
        private bool OnTelegramDetectionTick()
        {
            try
            {
                if (tTelegrammDetectionRunning)
                {
                    INTError.DatEintragen("Timer Elapsed!");
                    tTelegrammDetectionRunning = false;
                    if (mDataCentral.GetNumberDevices() == 1)
                    {
                        mDataCentral.SetDAODeviceSimpleTelegrams(mDataCentral.GetActualDevice());
                    }
                    else if(mDataCentral.GetNumberDevices() > 1)
                    {
                        for(int i=0; i < mDataCentral.GetNumberDevices();i++)
                        {
                            INTError.DatEintragen("Add Device " + i.ToString());
                            mDataCentral.SetDAODeviceSimpleTelegrams(i);
                        }
                    }

                }
            }
            catch (Exception t)
            {
                INTError.ErrEintrag(TAG + ".OnTelegramDetectionTick", t);
            }

                    return false;
        }

        /// <summary>
        /// Returns true only when diagnostic registers 0, 1, 7 and 9 all hold values and no version
        /// parameters are set yet. Otherwise, if register 0 has a value and Visu_ID still equals
        /// Helpers.MAXZAEHLER, it copies the high byte of register 0 into Visu_ID and returns
        /// false. An exception also yields false.
        /// </summary>
        private bool NeccessaryTelegramsOccurred()
        {
            try
            {
                int geraeteIndex = mDataCentral.GetActualDevice();

                if (mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetIsValue()
                    && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(1).GetIsValue()
                    && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(7).GetIsValue()
                    && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(9).GetIsValue()
                    && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAOParaDeviceVersion == null)
                {
                    return true;
                }
                else if (mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetIsValue()
                     && mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID == Helpers.MAXZAEHLER)
                {
                    mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).Visu_ID = Helpers.GetHighByte(mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex).dAODeviceRawData.GetDiagnoseRegisterAtIndex(0).GetValue1());
                }
            }
            catch (Exception t)
            {
                INTError.ErrEintrag(TAG + ".NeccessaryTelegramsOccurred", t);
            }
            return false;
        }

            /// <summary>
            /// Builds 20 default entries to match slots 0–19 of the block mapping, replacing any
            /// collection already assigned to ErrorData.
            /// </summary>
            private void InitErrorList(DAODisplayValue w)
        {
            try
            {
                List<DAOError> err = new List<DAOError>();
                for (int x = 0; x < 20; x++)
                {
                    DAOError error = new DAOError();
                    err.Add(error);
                }
                w.ErrorData = new ObservableCollection<DAOError>(err);
            }
            catch (Exception t)
            {
                INTError.ErrEintrag(TAG + ".InitErrorList", t);
            }
        }
    }
}
