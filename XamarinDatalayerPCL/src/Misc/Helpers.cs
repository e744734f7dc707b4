using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace XamarinDatalayerPCL.Misc
{
    /// <summary>
    /// Konstanten, Zustände und Telegrammfunktionen der Gerätekommunikation.
    /// <br/>Telegramme sind ASCII: STX (0x02), Adresse bzw. Kennung (E, O, K), Befehl bzw. Registernummer (2 Hex), Werte (je 4 Hex),
    /// Prüfzeichen, CR (0x0D).
    /// <br/>Prüfzeichen:
    /// <br/>- LRC (2 Hex): Zweierkomplement der Summe der ASCII-Codes aller Zeichen zwischen Adresse/Kennung und Prüfzeichen.
    ///   So sind die Diagnosetelegramme (15 Byte) und das Starttelegramm der Parametrierung gebildet; die Regel ergibt die
    ///   PRUEFPARA "BF", "C3", "C2", "C1" zu STARTPARA "6351E77D6E", "63A801BDB2", "63A149CD69", "64A149CD69".
    /// <br/>- CRC (4 Hex): CRC-16 (Polynom 0x1021, Startwert 0xFFFF) über dieselben Zeichen; so sind die Befehle
    ///   (CompleteSendString) und die Antworten im Parametermodus gebildet (z.B. 17-Byte-Quittung, 25-Byte-Parametertelegramm).
    ///   Die fest geschriebenen Telegramme "E3C000000000C9F" und KENNUNG + "69696969691F44" folgen weder dieser noch
    ///   einer anderen Summen- oder CRC-Regel und werden so gesendet, wie sie im Code stehen.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Prefix of the source names passed to INTError.ErrEintrag, so each log entry shows which
        /// helper failed.
        /// </summary>
        const string TAG = "XamarinDatalayerPCL.Misc.Helpers";

        #region Konstanten
        /// <summary>
        /// Zählergrenze (Zähler werden dann halbiert) und zugleich "Wert nicht gesetzt" (z.B. Visu_ID eines neuen Geräts)
        /// </summary>
        public const int MAXZAEHLER = 65535;
        /// <summary>
        /// Anzahl der Diagnoseregister eines Geräts
        /// </summary>
        public const int REGISTERS = 256;
        public const int TELEGRAMMSTATUS_START = 0;
        public const int TELEGRAMMSTATUS_DEAKTIV = 100;
        public const int TELEGRAMMSTATUS_ERKANNT = 110;
        /// <summary>
        /// Dateiname der Diagnosedatenbank
        /// </summary>
        public const string DIAGNOSE_DATENBANK = "diagnose.kdb";
        /// <summary>
        /// Datentyp Aufzählung (ParaDaten.Datentypen_ID)
        /// </summary>
        public const int PARATYP_AUFZAEHLUNG = (int)Enums.EnumParaTyp.Auszählung;

        /// <summary>
        /// Global switch for unit conversion; GetWertString passes it to ComputeAWert for every
        /// parameter value it formats.
        /// </summary>
        public static bool isFahrenheit = false;
        #endregion

        #region Zustände
        /// <summary>
        /// Zustand der Parameterübertragung. IDLE (App) = AUS; INI_PARAIN = INIT (Starttelegramm senden);
        /// WRITE_PAR = SCHREIBEN (Befehl 32, Quittung 50); WRITE_STANDARD = AllSchreiben (Befehl 36, Quittung 54);
        /// DATENLADEN = DatenAnfordern (Datenmodus anfordern).
        /// </summary>
        public enum PARASTATUS
        {
            AUS = 0,
            /// <summary>
            /// Aliases share their target's value, and the next member counts on from that target.
            /// So INIT = 1 and START = 2, and inserting a member shifts every later value.
            /// </summary>
            IDLE = AUS,
            INIT,
            INI_PARAIN = INIT,
            START,
            E_START,
            UMSCHALTUNG5,
            UMSCHALTUNG4,
            UM_AUS,
            LESEN_R_ANZAHL,
            LESEN_R,
            LESEN_W_ANZAHL,
            LESEN_W,
            LESEN_S,
            LESEN_P,
            LESEN_USERLVL,
            AllLesen,
            SCHREIBEN,
            /// <summary>
            /// WRITE_PAR equals SCHREIBEN, and AllSchreiben continues at SCHREIBEN + 1 as if the
            /// alias were absent.
            /// </summary>
            WRITE_PAR = SCHREIBEN,
            AllSchreiben,
            WRITE_STANDARD = AllSchreiben,
            PARA,
            PARA_START,
            PARA_PW,
            QUITTUNG,
            NOQUITTUNG,
            CLOSE_Para,
            RESET,
            SET_ENDUSERLVL,
            PROZESSOR_LOESCHEN,
            DatenAnfordern,
            DATENLADEN = DatenAnfordern,
            AWAITTHEREADPASSWORT,   // Parameterpasswort (927) lesen; die Antwort beendet READPASSWORT
            Parametrierung,
            Aktiv_Updater,
            Aktiv_Upadter_Info,
            NixDa
        }

        /// <summary>
        /// Zustand beim Lesen der Messdaten (IM)
        /// </summary>
        public enum IMSTATUS
        {
            AUS = 0,
            INIT,
            START,
            E_START,
            UMSCHALTUNG5,
            UMSCHALTUNG4,
            UM_AUS,
            LESEN_PARA,
            LESEN_DATEN,
            WAIT_LESEN,
            QUITTUNG,
            NOQUITTUNG,
            NoIM
        }

        /// <summary>
        /// Zustand beim Lesen des Ereignisspeichers (PYF)
        /// </summary>
        public enum PYFSTATUS
        {
            AUS = 0,
            START,
            DEACTIVATE_DP,
            LESEN,
            ACTIVATE_DP,
            ERROR
        }

        /// <summary>
        /// Zustand der Zeitsynchronisation
        /// </summary>
        public enum SYNCSTATUS
        {
            AUS = 0,
            AN
        }

        /// <summary>
        /// Datenpunkt (zyklisches Senden der Diagnoseregister): AUS = 0 und AN = 1 sind die Werte des Befehls 17
        /// </summary>
        public enum DPSTATUS
        {
            AUS = 0,
            AN = 1,
            /// <summary>
            /// READGERATEINFO follows AN and so has the value 2.
            /// </summary>
            READGERATEINFO
        }

        /// <summary>
        /// Befehle im Datenmodus (Befehlscode): ParaLesen 33 liest einen Parameter, KOMMANDO_LIVEDATA 05 stellt das Ventil
        /// </summary>
        public enum KOMMANDO
        {
            KOMMANDO_LIVEDATA = 0x05,
            ParaLesen = 0x33
        }

        /// <summary>
        /// Befehle zum Lesen im Datenmodus (Befehlscode)
        /// </summary>
        public enum READWRITE
        {
            READLIVEPARA = 0x33
        }

        /// <summary>
        /// Datentypen der Parameter, die als Text übertragen werden (ParaDaten.Datentypen_ID 4 Text, 27 Textkette)
        /// </summary>
        public enum PARATYP
        {
            T_Text = 4,
            T_Multi_Enum16pos = 27
        }
        #endregion

        #region Telegramme
        /// <summary>
        /// Telegramm als Text; Steuerzeichen (STX, CR, ...) erscheinen als '.'
        /// </summary>
        public static string Message2string(byte[] message)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                foreach (byte b in message)
                {
                    // Only the printable range 32..126 is kept, so the text is as long as the
                    // message. A null message is logged and gives an empty string.
                    sb.Append(b >= 32 && b < 127 ? (char)b : '.');
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Message2string", ex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Wert einer Hex-Ziffer ('0'-'9', 'A'-'F', 'a'-'f'), 0 für andere Zeichen
        /// </summary>
        public static int Ascii2hex(byte zeichen)
        {
            // Any other byte, e.g. 'G', reads as 0 instead of failing, so a damaged digit does not
            // stop the parse.
            if (zeichen >= '0' && zeichen <= '9')
                return zeichen - '0';
            if (zeichen >= 'A' && zeichen <= 'F')
                return zeichen - 'A' + 10;
            if (zeichen >= 'a' && zeichen <= 'f')
                return zeichen - 'a' + 10;
            return 0;
        }

        /// <summary>
        /// Wert aus anzahl Hex-Ziffern ab Stelle start
        /// </summary>
        private static long GetHexValue(byte[] telegramm, int start, int anzahl)
        {
            long wert = 0;
            for (int i = start; i < start + anzahl; i++)
            {
                // Each digit shifts in four bits, e.g. "01A0" = 0x01A0 = 416. With 16 digits and a
                // first digit of 8 or more the long turns negative. An index past the end throws
                // to the caller.
                wert = (wert << 4) + Ascii2hex(telegramm[i]);
            }
            return wert;
        }

        /// <summary>
        /// 16-Bit-Wert (4 Hex) ab Stelle start
        /// </summary>
        public static long GetValue1(byte[] telegramm, int start)
        {
            return GetHexValue(telegramm, start, 4);
        }

        /// <summary>
        /// 32-Bit-Wert (8 Hex) ab Stelle start
        /// </summary>
        public static long GetValue12(byte[] telegramm, int start)
        {
            return GetHexValue(telegramm, start, 8);
        }

        /// <summary>
        /// 64-Bit-Wert (16 Hex) ab Stelle start
        /// </summary>
        public static long GetValue1234(byte[] telegramm, int start)
        {
            return GetHexValue(telegramm, start, 16);
        }

        /// <summary>
        /// anzahl Zeichen ab Stelle start als Text
        /// </summary>
        public static string GetValue(byte[] telegramm, int start, int anzahl)
        {
            // Encoding.ASCII turns bytes above 127 into '?'.
            return Encoding.ASCII.GetString(telegramm, start, anzahl);
        }

        /// <summary>
        /// Wert als 4 Hex-Ziffern
        /// </summary>
        public static string Long2string(int wert)
        {
            // Only the low 16 bits are formatted: -1 gives "FFFF" and 0x12345 gives "2345".
            return string.Format("{0:X4}", wert & 0xFFFF);
        }

        /// <summary>
        /// LRC-Prüfung eines Diagnosetelegramms (STX, Adresse, Zeichen, 2 Hex Prüfzeichen, CR):
        /// Summe der Zeichen zwischen Adresse und Prüfzeichen plus Prüfzeichen, modulo 256; 0 = in Ordnung.
        /// </summary>
        public static int CheckLRC(byte[] telegramm)
        {
            int summe = 0;
            try
            {
                // Layout: index 0 STX, 1 address, data from 2 to Length-4, check digits at
                // Length-3 and Length-2, CR last. If the data sums to 0x141, the check byte is
                // 0xBF and 0x141 + 0xBF = 0x200, which is 0 modulo 256. The -1 returned on an
                // exception never counts as in order.
                int ende = telegramm.Length - 3;
                for (int i = 2; i < ende; i++)
                {
                    summe += telegramm[i];
                }
                summe += (Ascii2hex(telegramm[ende]) << 4) + Ascii2hex(telegramm[ende + 1]);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".CheckLRC", ex);
                return -1;
            }
            return summe & 0xFF;
        }

        /// <summary>
        /// Prüfzeichen eines Telegramms in Ordnung: 15-Byte-Telegramme (Diagnose, Quittung vor der Umschaltung) tragen das LRC,
        /// alle anderen die CRC (4 Hex vor CR) über die Zeichen nach der Kennung.
        /// </summary>
        public static bool PrüfeCRC(byte[] telegramm)
        {
            try
            {
                // The length alone selects the check, so any 15-byte telegram is treated as LRC.
                if (telegramm.Length == 15)
                {
                    return CheckLRC(telegramm) == 0;
                }
                // The four CRC digits sit at Length-5..Length-2. Latin1 keeps every byte as the
                // same char code, which GetCRC reduces with & 0xFF. The comparison is against
                // GetCRC's uppercase hex, so lowercase check digits fail. Telegrams shorter than 7
                // bytes throw and give false.
                int ende = telegramm.Length - 5;
                string daten = Encoding.Latin1.GetString(telegramm, 2, ende - 2);
                return GetCRC(daten) == Encoding.ASCII.GetString(telegramm, ende, 4);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".PrüfeCRC", ex);
            }
            return false;
        }

        /// <summary>
        /// LRC (2 Hex) über die Zeichen: Zweierkomplement der Summe der ASCII-Codes
        /// </summary>
        public static string GetLRC(string zeichen)
        {
            int summe = 0;
            foreach (char c in zeichen)
            {
                summe += c;
            }
            // The negation gives the two's complement, e.g. a sum of 0x141 gives "BF". An empty
            // string gives "00".
            return ((-summe) & 0xFF).ToString("X2");
        }

        /// <summary>
        /// CRC (4 Hex) über die Zeichen: CRC-16, Polynom 0x1021, Startwert 0xFFFF
        /// </summary>
        public static string GetCRC(string zeichen)
        {
            int crc = 0xFFFF;
            foreach (char c in zeichen)
            {
                // Only the low byte of each char enters the CRC. The bits are processed MSB first,
                // with no reflection and no final XOR. For "123456789" this gives "29B1", and for
                // an empty string "FFFF".
                crc ^= (c & 0xFF) << 8;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
                }
            }
            return crc.ToString("X4");
        }
        #endregion

        #region Werte
        /// <summary>
        /// Artikel-Hauptnummer (0..999) aus Wert2 von Register 0
        /// </summary>
        public static int GetArtHNr(int wert)
        {
            return wert;
        }

        public static int GetHighByte(long wert)
        {
            // Bits 8..15 only; higher bits are dropped, e.g. 0x12345 gives 0x23.
            return (int)((wert >> 8) & 0xFF);
        }

        public static int GetLowByte(long wert)
        {
            return (int)(wert & 0xFF);
        }

        /// <summary>
        /// Bit bit (0 = niederwertigstes) gesetzt
        /// </summary>
        public static bool GetBitStatus(int wert, int bit)
        {
            // C# masks an int shift count to five bits, so bit 32 reads bit 0.
            return ((wert >> bit) & 0x01) == 1;
        }

        /// <summary>
        /// Anteil von wert an gesamt in Prozent
        /// </summary>
        public static double GetPercent(int wert, int gesamt)
        {
            // This is a double division, so gesamt 0 gives Infinity or NaN and never throws.
            return wert * 100.0 / gesamt;
        }

        /// <summary>
        /// Nummer der Konfigurationsdatei aus Parameter 926 (die Ziffern des Textes, z.B. "PE0012" = 12), -1 ohne Ziffern
        /// </summary>
        public static int ConvertToConfigFilePE(string peFilenummer)
        {
            try
            {
                // All digits anywhere in the text are joined: "PE0012" gives 12, "A1B2" gives 12.
                // Null or more than ten digits fail inside the try and give -1.
                string ziffern = new string(peFilenummer.Where(char.IsDigit).ToArray());
                if (ziffern.Length > 0)
                {
                    return int.Parse(ziffern);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ConvertToConfigFilePE", ex);
            }
            return -1;
        }

        /// <summary>
        /// Datum und Uhrzeit aus einem Dateinamen von DataCentral.GetSaveName (..._yyyy-MM-dd_HH-mm-ss.xxx bzw. ..._yyyy-MM-dd.xxx)
        /// </summary>
        public static DateTime ParseFilename(string filename)
        {
            // The first date in the name is used and the time part is optional. With no date,
            // Value is empty and ParseExact throws FormatException to the caller.
            Match match = Regex.Match(filename, @"\d{4}-\d{2}-\d{2}(_\d{2}-\d{2}-\d{2})?");
            if (match.Groups[1].Success)
            {
                // Invariant culture, so the device language does not change how the name is read.
                return DateTime.ParseExact(match.Value, "yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
            }
            return DateTime.ParseExact(match.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
