/*
 * Holds one device parameter: its read value, a pending new value and texts, min and max, flags,
 * and its database description in paraObj. The constructors take an ID, a received telegram as
 * bytes, or the same telegram as text. Text is framed with STX and CR and then parsed by the same
 * Lesen. Getters for type, unit, format, scaling, group and sort read paraObj and fall back to
 * neutral defaults when it is null. ComputeAWert turns a raw value into the display value using
 * those scaling factors.
 */
using XamarinDatalayerPCL.DBs;
using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Parameter des Geräts: Werte aus dem Parametertelegramm und die Beschreibung aus ParaDaten (paraObj).
    /// <br/>Parametertelegramm: STX, Kennung, Befehl (2 Hex), Nummer, Wert, Min, Max (je 4 Hex), Prüfzeichen, CR.
    /// </summary>
    public class DAOParaRegister
    {
        readonly string TAG = "XamarinDatalayerPCL.DAO.DAOParaRegister";

        /// <summary>
        /// Beschreibung des Parameters aus ParaDaten; ein neuer Parameter trägt hier seine Nummer (Parameter_ID)
        /// </summary>
        public DAOPara paraObj { get; set; } = new DAOPara();

        /// <summary>
        /// Gruppe des Parameters (ParaGruppenInfo)
        /// </summary>
        public DAOParaGroup paraGruppe { get; set; }

        public int[] ErrorRegelIDs { get; set; }
        public int[] InvalidSyntaxRegelIDs { get; set; }

        public int Wert { get; set; }
        public int NeuerWert { get; set; }
        public string Text { get; set; } = "";
        public string NeuerText { get; set; } = "";

        /// <summary>
        /// Maximalwert (z.B. Länge eines Texteingabefelds)
        /// </summary>
        public int Max { get => max; set => max = value; }

        private int id;
        private int min;
        private int max;
        private int index;
        private int benutzerLevel;
        /// <summary>
        /// Starts as a blank, not 'x'.
        /// </summary>
        private char flag = ' ';
        private bool isAenderbar;
        private bool erwAenderung;
        /// <summary>
        /// The control starts visible until SetControlVisible(false) is called.
        /// </summary>
        private bool controlVisible = true;
        private string kommentar;

        public DAOParaRegister()
        {
        }

        /// <summary>
        /// Parameter id mit seiner Beschreibung aus der Datenbank
        /// </summary>
        public DAOParaRegister(int id, DiagnosticDatabase db)
        {
            try
            {
                // Stored before the lookup, so it is kept even if GetPara throws. GetId returns it
                // only when paraObj is null.
                this.id = id;
                paraObj = db.GetPara(id);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DAOParaRegister", ex);
            }
        }

        /// <summary>
        /// Parameter aus einem empfangenen Parametertelegramm (STX ... CR)
        /// </summary>
        public DAOParaRegister(byte[] telegramm, DiagnosticDatabase db)
        {
            Lesen(telegramm, db);
        }

        /// <summary>
        /// Parameter aus einem Parametertelegramm als Text ohne STX und CR (Demoparameter)
        /// </summary>
        public DAOParaRegister(string telegramm, DiagnosticDatabase db)
        {
            try
            {
                // The text is converted to ASCII bytes and then framed. For example, "ABC" becomes
                // the 5 bytes 2, 'A', 'B', 'C', 13, so every field sits at the same offset as in a
                // received telegram.
                byte[] text = System.Text.Encoding.ASCII.GetBytes(telegramm);
                byte[] bytes = new byte[text.Length + 2];
                bytes[0] = 2;
                text.CopyTo(bytes, 1);
                bytes[bytes.Length - 1] = 13;
                Lesen(bytes, db);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DAOParaRegister", ex);
            }
        }

        private void Lesen(byte[] telegramm, DiagnosticDatabase db)
        {
            try
            {
                // Offsets follow the layout in the class comment: the number field starts at byte
                // 4 and the value at byte 8.
                id = (int)Helpers.GetValue1(telegramm, 4);
                Wert = (int)Helpers.GetValue1(telegramm, 8);
                // The pending value starts equal to the read value until SetNeuerWert changes it.
                NeuerWert = Wert;
                // Min and max at bytes 12 and 16 are read only from telegrams of at least 21
                // bytes. A shorter telegram leaves both at 0, because Lesen runs only on a new
                // object.
                if (telegramm.Length >= 21)
                {
                    min = (int)Helpers.GetValue1(telegramm, 12);
                    max = (int)Helpers.GetValue1(telegramm, 16);
                }
                // Replaces the default DAOPara with the database description. On an exception, the
                // error is logged and fields set before the failure keep their values.
                paraObj = db.GetPara(id);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".Lesen", ex);
            }
        }

        /// <summary>
        /// paraObj's Parameter_ID is returned whenever paraObj is not null, and that includes the
        /// default DAOPara. id is returned only when paraObj is null.
        /// </summary>
        public int GetId() { return paraObj?.Parameter_ID ?? id; }
        public void SetId(int value) { id = value; }

        public int GetWert() { return Wert; }
        public void SetWert(int value) { Wert = value; }

        public int GetNeuerWert() { return NeuerWert; }
        public void SetNeuerWert(int value) { NeuerWert = value; }

        public string GetText() { return Text; }
        public void SetText(string value) { Text = value; }

        public string GetNeuerText() { return NeuerText; }
        public void SetNeuerText(string value) { NeuerText = value; }

        public int GetMin() { return min; }
        public void SetMin(int value) { min = value; }

        public int GetMax() { return max; }
        public void SetMax(int value) { max = value; }

        public int GetIndex() { return index; }
        public void SetIndex(int value) { index = value; }

        public int GetBenutzerLevel() { return benutzerLevel; }
        public void SetBenutzerLevel(int value) { benutzerLevel = value; }

        /// <summary>
        /// 'x' = gelesen bzw. zu übertragen
        /// </summary>
        public char GetFlag() { return flag; }
        public void SetFlag(char value) { flag = value; }

        public bool GetIsAenderbar() { return isAenderbar; }
        public void SetIsAenderbar(bool value) { isAenderbar = value; }

        public bool GetErwÄnderung() { return erwAenderung; }
        public void SetErwÄnderung(bool value) { erwAenderung = value; }

        public bool GetControlVisible() { return controlVisible; }
        public void SetControlVisible(bool value) { controlVisible = value; }

        public string GetKommentar() { return kommentar; }
        public void SetKommentar(string value) { kommentar = value; }

        /// <summary>
        /// Datentyp (ParaDaten.Datentypen_ID)
        /// </summary>
        public int GetParaTyp() { return paraObj?.Datentypen_ID ?? 0; }

        public int GetEinheit() { return paraObj?.Einheit_ID ?? 0; }

        public string GetFormatierung() { return paraObj?.Formatierung ?? ""; }

        /// <summary>
        /// Multiplikator and Divisor default to 1 and the unit defaults to 0 when there is no
        /// description, so ComputeAWert then returns the raw value unchanged.
        /// </summary>
        public double GetMultiplikator() { return paraObj?.Multiplikator ?? 1; }

        public double GetDivisor() { return paraObj?.Divisor ?? 1; }

        public int GetGroup() { return paraObj?.Gruppe_ID ?? 0; }

        public int GetGruppe_ID() { return GetGroup(); }

        public int GetSortorder() { return paraObj?.Sort ?? 0; }

        public int GetSort() { return GetSortorder(); }

        /// <summary>
        /// Sortierung der Gruppe (ParaGruppenInfo.Sort), ohne Gruppe die Gruppennummer
        /// </summary>
        public int GetGroupSort() { return paraGruppe?.Sort ?? GetGroup(); }

        /// <summary>
        /// Regeln des Parameters (ParaDaten.Regel_IDs, mit ';' getrennte Parameter_Regel_ID)
        /// </summary>
        public string GetParaRegeln() { return paraObj?.Regel_IDs; }

        /// <summary>
        /// Anzeigewert: Wert * Multiplikator / Divisor, Celsius (Einheit 7) bei Fahrenheit in °F
        /// </summary>
        public double ComputeAWert(int wert, bool isFahrenheit)
        {
            // Starts as the raw value, so an exception that is caught and logged returns the value
            // unconverted.
            double aWert = wert;
            try
            {
                // The arithmetic is in double. Example: raw 215 with multiplier 1 and divisor 10
                // gives 21.5. A divisor of 0 gives infinity or NaN rather than an exception.
                aWert = wert * GetMultiplikator() / GetDivisor();
                if (isFahrenheit && GetEinheit() == (int)Enums.parameterUnit.degreeCelsius)
                {
                    // Continuing the example, 21.5 °C becomes 21.5 * 1.8 + 32 = 70.7 °F. No other
                    // unit is converted.
                    aWert = aWert * 1.8 + 32;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ComputeAWert", ex);
            }
            return aWert;
        }
    }
}
