/*
 * Writes timestamped error, info, log and data entries by passing text to
 * DataCentral.fh.RENTADEX_Write under "_system". Error and info entries go to Diagnose.log on
 * every call. Log and data entries are written only while DataCentral.isLogAktiv is set. Data
 * entries are buffered in the shared static logString and go to Data.log in batches. Exceptions
 * raised inside each method's try block are swallowed, so a logging failure does not reach the
 * caller.
 */
using System;
using System.Diagnostics;
using System.Linq;


namespace XamarinDatalayerPCL.Misc
{
    public class INTError
    {
        /// <summary>
        /// Holds data entries not yet written, shared by all callers; it starts as null, and the
        /// first += turns it into a string.
        /// </summary>
        private static string logString;
        /// <summary>
        /// The entry is the time, the tag, the exception message and its stack trace, each on its
        /// own line.
        /// </summary>
        public static void ErrEintrag(string Tag, Exception ex)
        {
            try
            {
                DateTime dt = DateTime.Now;
                string szeit = dt.ToString();
                string st = ex.StackTrace.ToString();
                string msg = ex.Message;
                string result = szeit + " *** Fehler ***: " + Tag + "  \r\n" + msg + "\r\n" + st + "\r\n";


                DataCentral.fh.RENTADEX_Write("_system", "", "Diagnose.log", result);
            }
            catch (Exception ex3) { ex3.Message.ToString(); }
        }

        public static void InfoEintragen(string Tag)
        {

            try
            {
                DateTime dt = DateTime.Now;
                string szeit = dt.ToString();

                string result = szeit + " ### Info ###: " + Tag + "  \r\n\r\n";

                DataCentral.fh.RENTADEX_Write("_system", "", "Diagnose.log", result);
            }
            catch (Exception ex3) { ex3.Message.ToString(); }
        }


        public static void LogEintragen(string Tag)
        {
            if (DataCentral.isLogAktiv)
            {
                try
                {
                    DateTime dt = DateTime.Now;
                    string szeit = dt.ToString();

                    string result = szeit + " ### Log ###: " + Tag + "  \r\n\r\n";

                    DataCentral.fh.RENTADEX_Write("_system", "", "Diagnose.log", result);
                }
                catch (Exception ex3) { ex3.Message.ToString(); }
            }
        }


        /// <summary>
        /// Entries whose tag contains "039F" are skipped. Each entry is 23 time characters plus 14
        /// marker characters plus the tag plus 4, so a 10-character tag gives 51 characters. The
        /// first call buffers 51, and the second reaches 102, which is over 100, so both are
        /// written together. Anything left under the limit stays buffered until a later call pushes
        /// it over.
        /// </summary>
        public static void DatEintragen(string Tag)
        {
            if (DataCentral.isLogAktiv)
            {
                try
                {
                    if (Tag.Contains("039F")==false)
                    {
                        DateTime dt = DateTime.Now;
                        // Zeit mit Millisekunden formatieren
                        string szeit = dt.ToString("dd.MM.yyyy HH:mm:ss.fff");

                        string result = szeit + " ### Dat ###: " + Tag + "  \r\n";
                        logString += result;

                        if (logString.Length > 100)
                        {
                            // The buffer is cleared before the write, so entries added afterwards
                            // start a new batch.
                            string tmpResult = logString;
                            logString = "";
                            DataCentral.fh.RENTADEX_Write("_system", "", "Data.log", tmpResult);
                        }
                    }
                }
                catch (Exception ex3) { ex3.Message.ToString(); }
            }
        }
    }
}
