using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;

namespace XamarinDatalayerPCL.Misc
{
    public partial class CentralCommunication
    {
        readonly string TAG = "XamarinDatalayerPCL.Misc.CentralCommunication";

        public LiveParameterBinding LiveParameter = new();

        private static bool isTimerInitialized = false;
        private int timers = 0;

        /// <summary>
        /// Hängt die Prüfzeichen an einen Befehl (Kennung + Befehl + Werte): CRC (4 Hex) über die Zeichen nach der Kennung,
        /// siehe Helpers.GetCRC
        /// </summary>
        /// <param name="sendString"></param>
        /// <returns></returns>
        public string CompleteSendString(string sendString)
        {
            try
            {
                // The CRC covers everything after the first character, so it assumes a
                // one-character identifier. A null or empty sendString makes Substring throw,
                // which is logged below.
                return sendString + Helpers.GetCRC(sendString.Substring(1));
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CompleteSendString", ex);
            }
            // On failure the string goes back unchanged and without check characters.
            return sendString;
        }

        /// <summary>
        /// Sendet einen Befehl im Datenmodus: Kennung, Befehlscode, wert1, wert2 (je 4 Hex), Prüfzeichen
        /// </summary>
        public void sendLiveCommand(Helpers.KOMMANDO kommando, int wert1, int wert2)
        {
            try
            {
                // Each value is meant for four hex digits, 0..0xFFFF, e.g. 300 gives "012C". A
                // negative int formats as eight digits and changes the frame length.
                string s1 = KENNUNG + string.Format("{0:X2}", (int)kommando) + string.Format("{0:X4}", wert1) + string.Format("{0:X4}", wert2);
                s1 = CompleteSendString(s1);
                DataCentral.comm.sendDataAsync(s1);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".sendLiveCommand", ex);
            }
        }

        /// <summary>
        /// Berechnet den angezeigten Wert neu aus dem zuletzt empfangenen Telegramm
        /// </summary>
        public string GetValueFromTelegramm(int geraeteIndex, DAODisplayValue displayValue)
        {
            try
            {
                TelegrammInfo info = mDataCentral.diagnosticDB.GetTelegrammInfoZuID(displayValue.id);
                int wert = mDataCentral.GetIDTelegrammPart(geraeteIndex, info.Tel_ID, info.Tel_Val);
                // The timestamp is set before the value is computed, so it is updated even when
                // HandleDisplayValue falls back to "--".
                displayValue.timestamp = DateTime.Now.Ticks;
                displayValue.Wert = HandleDisplayValue(geraeteIndex, info, displayValue, wert);
                return displayValue.Wert;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetValueFromTelegramm", ex);
            }
            return null;
        }

        /// <summary>
        /// Gibt den gelesenen Ereignisspeicher an die Werte der Seiten des Geräts weiter,
        /// mit der Fehlerart aus der Fehlerliste und den Sensoren des erweiterten Speichers
        /// </summary>
        public void RefreshMemory(int geraeteIndex)
        {
            try
            {
                DAODeviceSimpleNew geraet = mDataCentral.daoFactory.GetDAOGeraetSimpleAtIndex(geraeteIndex);
                foreach (DAOPYF.PYFFehlerSpeicher eintrag in dAOPYF.Fehlerspeicherliste)
                {
                    Fehlerliste fehler = mDataCentral.diagnosticDB.GetFehlerlisteObj(geraet.dAODevice.DP_ID, eintrag.Fehlernummer);
                    if (fehler != null)
                    {
                        // Entries whose error number is not in the error list keep their previous
                        // ErrorType.
                        eintrag.ErrorType = fehler.Art;
                    }
                }
                for (int i = 0; i < dAOPYF.Info.SensorData.Length; i++)
                {
                    dAOPYF.Info.SensorData[i] = mDataCentral.diagnosticDB.GetErwFSpeicherObj(geraet.dAODevice.DP_ID, geraet.Visu_ID, i);
                }
                if (geraet.dAOPages != null)
                {
                    foreach (DAOPage page in geraet.dAOPages)
                    {
                        foreach (DAODisplayValue wert in page.werte)
                        {
                            // Every display value on every page of the device gets the same
                            // Fehlerspeicherliste.
                            wert.EreignisListe = dAOPYF.Fehlerspeicherliste;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".RefreshMemory", ex);
            }
        }

        /// <summary>
        /// Die Live-Parameter werden nach LIVEPARAREFRESHTIME_30S Telegrammen von Register 0 neu gelesen
        /// </summary>
        public void ResetLiveParaRefreshCounter()
        {
            LiveParaRefreshCounter = LIVEPARAREFRESHTIME_30S;
        }
    }
}
