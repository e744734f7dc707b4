/*
 * Sends the data-protection (DP) telegram, clears the timer running flags, exposes the IM data,
 * and routes a telegram's display values either to LED collection or to a display string.
 * ActivateDP stores the requested stage in DPStatus. It then builds a command from KENNUNG, a hex
 * command code and hex-encoded values, finishes it with CompleteSendString and hands it to
 * DataCentral.comm. HandleCollectLEDValues and HandleDisplayString both branch on
 * info.Anzeigetyp_ID cast to EnumDisplayTyp. The first forwards LED-type entries to mDataCentral,
 * and the second returns text, reading LiveParameters for some types. Each method catches its own
 * exceptions instead of passing them to the caller.
 */
using System;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        /// <summary>
        /// Controll the Data Protection and send the Telegram
        /// </summary>
        /// <param name="Stufe"></param>
        /// <param name="vonWo"></param>
        public void ActivateDP(Helpers.DPSTATUS Stufe, EnumFlowControl vonWo)
        {
            try
            {
                // The log entry records the stage and the calling flow before anything else runs,
                // so it is written even if building or sending the telegram fails.
                INTError.DatEintragen("Sync -: " + Stufe.ToString() + " von " + vonWo.ToString());

                // DPStatus is assigned before the switch, so the stored stage changes even when
                // the stage matches neither case and no telegram is sent.
                DPStatus = Stufe;

                switch (DPStatus)
                {
                    case Helpers.DPSTATUS.AUS:
                        {
                            // Kommando ausführen, cmd '17', Funktion: DP Status ausführen, value 0001 muss schreibgeschützt sein !!!
                            sendeCommando = KENNUNG + string.Format("{0:X2}", 23); ;
                            // The line before formats 23 as two hex digits, giving "17", which is
                            // the cmd '17' named in the comment. This line appends the stage's
                            // integer value as four uppercase hex digits and then "0000". The text
                            // handed to CompleteSendString is therefore KENNUNG + "17" + four
                            // stage digits + "0000".
                            sendeCommando = sendeCommando + (string.Format("{0:X4}", Convert.ToInt32(Helpers.DPSTATUS.AUS))) + (string.Format("{0:X4}", 0));
                            sendeCommando = CompleteSendString(sendeCommando);

                            // Sending goes through the shared DataCentral.comm. Any exception from
                            // it lands in the empty catch below, so the caller gets no signal of
                            // failure.
                            DataCentral.comm.sendDataAsync(sendeCommando);
                        }
                        break;
                    // Same telegram as the AUS branch, differing only in the stage value encoded
                    // into the four hex digits.
                    case Helpers.DPSTATUS.AN:
                        {
                            // Kommando ausführen, cmd '17', Funktion: DP Status ausführen, value 0001 muss schreibgeschützt sein !!!
                            sendeCommando = KENNUNG + string.Format("{0:X2}", 23); ;
                            sendeCommando = sendeCommando + (string.Format("{0:X4}", Convert.ToInt32(Helpers.DPSTATUS.AN))) + (string.Format("{0:X4}", 0));
                            sendeCommando = CompleteSendString(sendeCommando);

                            DataCentral.comm.sendDataAsync(sendeCommando);
                        }
                        break;
                    // Any other stage sends nothing, but DPStatus already holds it.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the five isRunning flags for the IM, live-parameter, parameter, PYF and sync timers
        /// to false. No timer object is touched here, only the flags.
        /// </summary>
        public void ResetAllTimers()
        {
            try
            {
                isRunning_IMTimer = false;
                isRunning_LiveParaTimer = false;
                isRunning_ParaTimer = false;
                isRunning_PYFTimer = false;
                isRunning_SyncTimer = false;
            }
            catch (Exception ex)
            {

                INTError.ErrEintrag(TAG + ".ResetAllTimers", ex);
            }
        }



        /// <summary>
        /// Returns the dAOIM field as it stands, without reloading or building it.
        /// </summary>
        public DAO.DAOIM GetIMDaten()
        {


            return dAOIM;
        }


        /// <summary>
        /// Forwards the value w to mDataCentral.RefreshCollectLEDValues only for the five status
        /// display types, or for StatusUniversell with selection list 11 to 14. Every other
        /// combination is ignored without a log entry.
        /// </summary>
        public void HandleCollectLEDValues(int geraeteIndex, TelegrammInfo info, XamarinDatalayerPCL.DAO.DAODisplayValue w)
        {
            try
            {
                switch ((EnumDisplayTyp)info.Anzeigetyp_ID)
                {
                    case EnumDisplayTyp.Modulstatus:
                        mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                        break;
                    case EnumDisplayTyp.StatusRUN:
                        mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                        break;
                    case EnumDisplayTyp.StatusNetz:
                        mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                        break;
                    case EnumDisplayTyp.StatusNetzüberwachung:
                        mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                        break;
                    case EnumDisplayTyp.StatusOelniveau:
                        mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                        break;
                    case EnumDisplayTyp.StatusUniversell:
                        // sind Universell-Anzeigen die LED darstellen
                        switch (info.Auswahlliste_ID)
                        {
                            case 11:
                                //rot blau schwarz
                                mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                                break;
                            case 12:
                                //blau aus
                                mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                                break;
                            case 13:
                                //rot grün schwarz
                                mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                                break;
                            case 14:
                                //rot und grün
                                mDataCentral.RefreshCollectLEDValues(geraeteIndex, info, w);
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".HandleCollectLEDValues", ex);
            }

        }

        /// <summary>
        /// Turns a raw Value into the text shown for info's display type. Erg starts as "--" and
        /// keeps that value for the invisible, PE-file and separator types, for a null heading
        /// string, for unknown types and when any conversion throws.
        /// </summary>
        public string HandleDisplayString(int geraeteIndex, TelegrammInfo info, XamarinDatalayerPCL.DAO.DAODisplayValue daow, string Value)
        {
            string Erg = "--";
            try
            {
                switch ((EnumDisplayTyp)info.Anzeigetyp_ID)
                {
                    case EnumDisplayTyp.Wert:
                    case EnumDisplayTyp.RelativeFillingHeight:
                        if (info.Einheit_ID == (int)EnumUnit.Celsius && Helpers.isFahrenheit == true) //Celsius = 7
                        {
                            //Werte bei Celsius in Fahrenheit umrechnen
                            double dValue = Convert.ToDouble(Value);
                            dValue = dValue * 1.8 + 32; // ° F
                            Erg = dValue.ToString("N2");
                        }
                        else
                        {
                            Erg = Value;
                        }
                        break;
                    case EnumDisplayTyp.MaterialNr:

                        if (info.Einheit_ID == (int)EnumUnit.Celsius && Helpers.isFahrenheit == true) //Celsius = 7
                        {
                            //Werte bei Celsius in Fahrenheit umrechnen
                            double dVal = Convert.ToDouble(Value);

                            dVal = dVal * 1.8 + 32; // ° F
                            Erg = dVal.ToString("N2");
                        }
                        else
                        {
                            // A material number without Celsius conversion gets a leading zero, so
                            // "123" becomes "0123".
                            Erg = "0" + Value;
                        }
                        break;
                    case EnumDisplayTyp.RentadexArtikelNummer:
                        // The Value argument is ignored here. The article number comes from
                        // mDataCentral for the current device.
                        Erg = mDataCentral.GetArticelNr(mDataCentral.GetActualDevice());
                        break;
                    case EnumDisplayTyp.String_p904:
                        Int32 Para904_Wert = 0;
                        foreach (XamarinDatalayerPCL.DAO.DAOLiveParameter item in LiveParameters)
                        {

                            // Takes the first parameter 904 entry whose value is not "--". If no
                            // such entry exists, Para904_Wert stays 0.
                            if (item.ParameterID == 904 && item.Value != "--")
                            {
                                Para904_Wert = Convert.ToInt32(item.Value);
                                break;
                            }
                        }

                        // Value is shown only when parameter 904 equals exactly 5; any other
                        // value, including a missing entry, gives "--".
                        if (Para904_Wert == 5)
                        {
                            Erg = Value;
                        }
                        else
                        {
                            Erg = "--";
                        }

                        break;
                    case EnumDisplayTyp.String_p906:

                        Int32 Para906_Wert = 0;
                        foreach (XamarinDatalayerPCL.DAO.DAOLiveParameter item in LiveParameters)
                        {
                            // Unlike the 904 case, the first 906 entry is taken even if its value
                            // is "--". Convert.ToInt32 then throws, and the catch leaves Erg at
                            // "--".
                            if (item.ParameterID == 906)
                            {
                                Para906_Wert = Convert.ToInt32(item.Value);
                                break;
                            }
                        }
                        // Any nonzero parameter 906 shows Value. A value of 0 or a missing entry
                        // shows "--".
                        if (Para906_Wert != 0)
                        {
                            Erg = Value;
                        }
                        else
                        {
                            Erg = "--";
                        }
                        break;
                    case EnumDisplayTyp.UeberschriftUndStringPara:
                        // A null Value keeps the default "--" instead of returning null.
                        if (Value != null)
                            // Aufruf aus DatenTransfer - DoWorkLiveParameterVorgabe(TelegrammInfo TInfo, int intBuffer)
                            Erg = Value;
                        break;
                    case XamarinDatalayerPCL.Enums.EnumDisplayTyp.unsichtbar:
                        // soll unsichtbar angezeigt werden 
                        break;
                    case XamarinDatalayerPCL.Enums.EnumDisplayTyp.DeviceInfo_PEFile:

                        break;
                    case XamarinDatalayerPCL.Enums.EnumDisplayTyp.Trennlinie:

                        break;
                    default:
                        // Unhandled display types are logged as info with their numeric ID, and
                        // the method returns "--".
                        INTError.InfoEintragen(TAG + ".HandleDisplayString" + " switch " + info.Anzeigetyp_ID.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {

                // The error is logged, and Erg keeps whatever it held before the exception,
                // normally "--".
                INTError.ErrEintrag(TAG + ".HandleDisplayString", ex);
            }


            return Erg;
        }




    }
}
