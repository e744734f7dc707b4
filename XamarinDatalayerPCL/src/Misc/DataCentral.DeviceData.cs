using System.Globalization;
using System.Text;
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.Misc
{
    public partial class DataCentral
    {
        /// <summary>
        /// Returns null when the factory call throws. The exception is logged under TAG, so callers
        /// must check for null.
        /// </summary>
        public DAODeviceSimpleNew GetDAOGeraetSimpleAtIndex(int GeräteIndex)
        {
            try
            {
                return daoFactory.GetDAOGeraetSimpleAtIndex(GeräteIndex);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetDAOGeraetSimpleAtIndex", ex);
            }
            return null;
        }

        /// <summary>
        /// Dateiname zum Speichern: Gerät (Familie, Hauptnummer, Seriennummer), Zeitpunkt und Endung der Dateiart.
        /// <br/>QUICKSTART A123_4711_yyyy-MM-dd_HH-mm-ss.kdd, PARAMETER .kpd, PARASTATE .kpf, REPORT .pdf;
        /// Logs LOG_A123_4711_yyyy-MM-dd.csv (ein Log je Tag).
        /// </summary>
        public string GetSaveName(EnumFileType typ)
        {
            // This fallback name is kept if the device lookup or the substring step throws. One
            // case is an article number shorter than 8 characters, because Substring(5, 3) needs
            // that many.
            string geraet = "Geraet";
            try
            {
                int ad = GetActualDevice();
                string artikelNr = GetArticelNr(ad);
                // Takes the 4th character and characters 6 to 8 of the article number, then the
                // serial number. For example, "0123456789" with serial 4711 gives "3567_4711".
                geraet = artikelNr.Substring(3, 1) + artikelNr.Substring(5, 3) + "_" + GetSerialNumber(ad);
            }
            catch (Exception)
            {
            }

            // Uses InvariantCulture and '-' in the time part, so the name has no colon and does
            // not depend on the device locale.
            string zeit = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
            switch (typ)
            {
                case EnumFileType.QUICKSTART:
                    return geraet + "_" + zeit + ".kdd";
                case EnumFileType.PARAMETER:
                    return geraet + "_" + zeit + ".kpd";
                case EnumFileType.PARASTATE:
                    return geraet + "_" + zeit + ".kpf";
                case EnumFileType.REPORT:
                    return geraet + "_" + zeit + ".pdf";
                // LOG and any other type get a name with the date only, so every save on the same
                // day produces the same name.
                default:
                    return "LOG_" + geraet + "_" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".csv";
            }
        }

        /// <summary>
        /// Rohdaten des aktiven Geräts für eine kdd-Datei (QUICKSTART):
        /// <br/>Zeile 1: Datum und Uhrzeit (MM/dd/yyyy HH:mm:ss),
        /// <br/>Zeile 2: die Diagnosetelegramme aller Register mit Wert, aufsteigend, wie Helpers.Message2string sie schreibt
        /// (STX und CR als '.', z.B. ".100001234ABCD5F..101...").
        /// <br/>Der Datenstrom steht am Ende, damit weitere Inhalte angehängt werden können.
        /// </summary>
        public MemoryStream GetDemoData()
        {
            // The stream is returned even after a failure, possibly empty or half written. After
            // Write its position is at the end, so a reader must seek to 0 first.
            MemoryStream stream = new MemoryStream();
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                sb.Append("\r\n");

                DAODeviceRawData rohdaten = daoFactory.GetAktiveDAORohdaten();
                // Walks registers 0 to REGISTERS-1 in ascending order and writes only those that
                // hold a value.
                for (int i = 0; i < Helpers.REGISTERS; i++)
                {
                    DAODiagnoseRegister register = rohdaten.GetDiagnoseRegisterAtIndex(i);
                    if (register.GetIsValue())
                    {
                        sb.Append(Helpers.Message2string(register.GetLastMessage()));
                    }
                }

                // ASCII encoding turns any non-ASCII character into '?'.
                byte[] bytes = Encoding.ASCII.GetBytes(sb.ToString());
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".GetDemoData", ex);
            }
            return stream;
        }

        /// <summary>
        /// Gibt die Telegramme einer kdd-Datei (Zeile von GetDemoData) an die Kommunikation, als wären sie empfangen worden.
        /// <br/>Das Gerät jeder Adresse wird vorher angelegt, denn im Demo gibt es kein Gerät, dem der Datenmodus gesendet werden könnte.
        /// </summary>
        public void SetkddData(MemoryStream stream)
        {
            try
            {
                // The flag is set before any telegram is passed on and is not reset in this
                // method.
                cC.kddDataActiv = true;
                // ToArray copies the whole buffer whatever the position, so a stream left at its
                // end by GetDemoData still reads fully.
                string inhalt = Encoding.ASCII.GetString(stream.ToArray());
                // Splitting on '.', CR and LF drops the STX/CR placeholders and the line breaks.
                // RemoveEmptyEntries skips the empty pieces between "..".
                foreach (string telegramm in inhalt.Split(new char[] { '.', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    byte[] text = Encoding.ASCII.GetBytes(telegramm);
                    // Rebuilds the framed telegram that the communication expects: STX (2) first,
                    // the text, then CR (13) last.
                    byte[] bytes = new byte[text.Length + 2];
                    bytes[0] = 2;
                    text.CopyTo(bytes, 1);
                    bytes[bytes.Length - 1] = 13;

                    // The first character after STX is read as an address ('0' is 0x30). For
                    // example, '1' gives 1 and 'A' gives 17. Only addresses 1 to 90 that have no
                    // device yet lead to a new device.
                    int kennung = bytes[1] - 0x30;
                    if (kennung > 0 && kennung < 91 && GetDeviceIndexWithID(kennung) == -1)
                    {
                        // The device is created and made actual before the telegram is passed on,
                        // so it exists when UpdateReceivedData handles the data.
                        SetActualDevice(AddNewDeviceSimpleWithID(kennung));
                    }
                    cC.UpdateReceivedData(bytes);
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetkddData", ex);
            }
        }
    }
}
