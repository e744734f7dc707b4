/*
 * Collects measurement data point by point for three ranges. For each range, SetAnzahl fixes the
 * expected number of points and allocates one slot per point, all starting null. SetDaten fills a
 * slot from a telegram and counts it as read the first time it is filled. AlleGelesen reports the
 * highest point still missing. SetWerteProDatenpunkt has to come before SetDaten, because it fixes
 * how many values each point takes from the telegram.
 */
using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Die Messdaten des Geräts (IM), gelesen mit Befehl 2C: drei Teilbereiche mit je Anzahl Datenpunkten im Zeitraster,
    /// je Datenpunkt WerteProDatenpunkt Werte (ab Stelle 8 des Telegramms, je 4 Hex).
    /// <br/>Die Parameter 10000-10027 beschreiben den Aufbau (Werte je Datenpunkt, Anzahl, Zeitraster, Fehlerzeitpunkt, LogInfo und Wertebildung je Wert).
    /// </summary>
    public class DAOIM
    {
        readonly string TAG = "XamarinDatalayerPCL.DAO.DAOIM";

        private const int BEREICHE = 3;

        private int werteProDatenpunkt;
        /// <summary>
        /// Expected points per range, set by SetAnzahl. The setters and getters below without a try
        /// throw IndexOutOfRangeException to the caller for a range outside 0..2.
        /// </summary>
        private readonly int[] anzahl = new int[BEREICHE];
        private readonly int[] anzahlGelesen = new int[BEREICHE];
        private readonly int[] zeitraster = new int[BEREICHE];
        private readonly int[] fehlerzeitpunkt = new int[BEREICHE];
        /// <summary>
        /// Ten slots each, so SetIDLogInfo and SetKeyWertebildung accept only index 0..9.
        /// </summary>
        private readonly int[] idLogInfo = new int[10];
        private readonly int[] keyWertebildung = new int[10];
        /// <summary>
        /// Each range entry stays null until SetBereiche or SetAnzahl replaces it. SetDaten or
        /// AlleGelesen on such a range raises an exception that is caught and logged.
        /// </summary>
        private int[][][] daten = new int[BEREICHE][][];

        public void SetWerteProDatenpunkt(int werte)
        {
            werteProDatenpunkt = werte;
        }

        public int GetWerteProDatenpunkt()
        {
            return werteProDatenpunkt;
        }

        /// <summary>
        /// Legt die Teilbereiche neu an
        /// </summary>
        public void SetBereiche()
        {
            for (int i = 0; i < BEREICHE; i++)
            {
                anzahl[i] = 0;
                anzahlGelesen[i] = 0;
                // An empty array means zero expected points, so AlleGelesen returns 0 for this
                // range until SetAnzahl is called.
                daten[i] = new int[0][];
            }
        }

        public void SetAnzahl(int bereich, int wert)
        {
            try
            {
                anzahl[bereich] = wert;
                // A fresh array discards everything already read for the range; every slot starts
                // null, which means unread.
                daten[bereich] = new int[wert][];
                anzahlGelesen[bereich] = 0;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetAnzahl", ex);
            }
        }

        public int GetAnzahl(int bereich)
        {
            return anzahl[bereich];
        }

        public void SetAnzahlGelesen(int bereich, int wert)
        {
            anzahlGelesen[bereich] = wert;
        }

        public int GetAnzahlGelesen(int bereich)
        {
            return anzahlGelesen[bereich];
        }

        public void SetZeitraster(int bereich, int wert)
        {
            zeitraster[bereich] = wert;
        }

        public void SetFehlerzeitpunkt(int bereich, int wert)
        {
            fehlerzeitpunkt[bereich] = wert;
        }

        public void SetIDLogInfo(int index, int wert)
        {
            idLogInfo[index] = wert;
        }

        public void SetKeyWertebildung(int index, int wert)
        {
            keyWertebildung[index] = wert;
        }

        /// <summary>
        /// Speichert die Werte eines Datenpunkts aus dem Telegramm
        /// </summary>
        public void SetDaten(int bereich, int datenpunkt, byte[] telegramm)
        {
            try
            {
                int[] werte = new int[werteProDatenpunkt];
                for (int i = 0; i < werteProDatenpunkt; i++)
                {
                    // Value i starts at byte 8 + 4*i, so with three values per point they are read
                    // at 8, 12 and 16.
                    werte[i] = (int)Helpers.GetValue1(telegramm, 8 + 4 * i);
                }
                // Only a slot that was still null raises the read count. Receiving the same point
                // twice overwrites its values without counting it again.
                if (daten[bereich][datenpunkt] == null)
                {
                    anzahlGelesen[bereich]++;
                }
                daten[bereich][datenpunkt] = werte;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDaten", ex);
            }
        }

        /// <summary>
        /// 0, wenn alle Datenpunkte des Teilbereichs gelesen sind, sonst der höchste fehlende Datenpunkt + 1
        /// </summary>
        public int AlleGelesen(int bereich)
        {
            try
            {
                // Scans from the last point downward and stops at the first gap. Example: with 5
                // points of which 0, 1 and 3 are read, slot 4 is null and 5 is returned. Once
                // point 4 arrives, slot 2 is the highest gap and 3 is returned.
                for (int i = anzahl[bereich] - 1; i >= 0; i--)
                {
                    if (daten[bereich][i] == null)
                    {
                        return i + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AlleGelesen", ex);
            }
            // Also reached when the count is 0 or after a logged exception, so a result of 0 alone
            // does not prove that any data was read.
            return 0;
        }
    }
}
