using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Diagnoseregister aus einem Diagnosetelegramm (15 Byte):
    /// <br/>STX, Adresse ('0' + Gerätekennung), Registernummer (2 Hex), Wert1 (4 Hex), Wert2 (4 Hex), Prüfzeichen (2 Hex, siehe Helpers.CheckLRC), CR.
    /// <br/>Ohne Telegramm hat das Register keinen Wert: GetValue()/GetValue1() liefern long.MaxValue, GetValue2() int.MaxValue.
    /// </summary>
    public class DAODiagnoseRegister
    {
        readonly string TAG = "XamarinDatalayerPCL.DAO.DAODiagnoseRegister";

        private readonly int index;
        private readonly bool isValue;
        /// <summary>
        /// Without a telegram the values stay at these maximums. GetValue1() and GetValue2() return
        /// them without checking, so test GetIsValue() first.
        /// </summary>
        private readonly long value1 = long.MaxValue;
        private readonly int value2 = int.MaxValue;
        private readonly byte[] lastMessage;

        /// <summary>
        /// Register ohne Wert
        /// </summary>
        /// <param name="index">Registernummer</param>
        public DAODiagnoseRegister(int index)
        {
            this.index = index;
        }

        /// <summary>
        /// Register aus einem empfangenen Diagnosetelegramm
        /// </summary>
        /// <param name="telegramm">STX ... CR</param>
        public DAODiagnoseRegister(byte[] telegramm)
        {
            // lastMessage is kept even if parsing then fails. isValue is set last, so any failure
            // leaves the register without a value, and GetValue() then returns long.MaxValue.
            try
            {
                lastMessage = telegramm;
                // Register number from the two hex characters at positions 2 and 3: '1','A' gives
                // 0x1A = 26.
                index = (Helpers.Ascii2hex(telegramm[2]) << 4) + Helpers.Ascii2hex(telegramm[3]);
                // Wert1 is read from the four hex characters at position 4 and Wert2 from those at
                // position 8.
                value1 = Helpers.GetValue1(telegramm, 4);
                value2 = (int)Helpers.GetValue1(telegramm, 8);
                isValue = true;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".DAODiagnoseRegister", ex);
            }
        }

        public int GetIndex()
        {
            return index;
        }

        public bool GetIsValue()
        {
            return isValue;
        }

        /// <summary>
        /// Wert1 und Wert2 zusammen (32 Bit, Wert1 oben), long.MaxValue ohne Wert
        /// </summary>
        /// <returns></returns>
        public long GetValue()
        {
            if (!isValue)
            {
                return long.MaxValue;
            }
            // Wert1 0x1234 and Wert2 0x5678 give 0x12345678.
            return (value1 << 16) + value2;
        }

        /// <summary>
        /// Wie GetValue(), aber 0 ohne Wert
        /// </summary>
        /// <returns></returns>
        public long GetValueOrZero()
        {
            // This also returns 0 for a real zero, so use GetIsValue() to tell the two apart.
            return isValue ? GetValue() : 0;
        }

        public long GetValue1()
        {
            return value1;
        }

        public int GetValue2()
        {
            return value2;
        }

        /// <summary>
        /// Das Telegramm, aus dem das Register stammt (null ohne Wert)
        /// </summary>
        /// <returns></returns>
        public byte[] GetLastMessage()
        {
            return lastMessage;
        }

        /// <summary>
        /// Wert1 0x1234 gives low nibble 4 and high nibble 3. Without a value all nibble getters
        /// return 15, because the maximums end in 0xF.
        /// </summary>
        public int GetLowNibble1()
        {
            return (int)(value1 & 0x0F);
        }

        public int GetHighNibble1()
        {
            return (int)((value1 >> 4) & 0x0F);
        }

        public int GetLowNibble2()
        {
            return value2 & 0x0F;
        }

        public int GetHighNibble2()
        {
            return (value2 >> 4) & 0x0F;
        }

        /// <summary>
        /// Bit bit (0 = niederwertigstes) von Wert1: 0 oder 1
        /// </summary>
        public int GetBitStatus1(int bit)
        {
            // Wert1 0x0005 gives 1 for bits 0 and 2 and 0 for bit 1.
            return (int)((value1 >> bit) & 0x01);
        }

        public int GetBitStatus2(int bit)
        {
            return (value2 >> bit) & 0x01;
        }

        /// <summary>
        /// Drei Bits von Wert1 ab Bit bit
        /// </summary>
        public int Get3BitStatus1(int bit)
        {
            // Wert1 0x0070 with bit 4 gives 7.
            return (int)((value1 >> bit) & 0x07);
        }

        public int Get3BitStatus2(int bit)
        {
            return (value2 >> bit) & 0x07;
        }

        /// <summary>
        /// Vier Bits von Wert1 ab Bit bit
        /// </summary>
        public int Get4BitStatus1(int bit)
        {
            return (int)((value1 >> bit) & 0x0F);
        }

        public int Get4BitStatus2(int bit)
        {
            return (value2 >> bit) & 0x0F;
        }
    }
}
