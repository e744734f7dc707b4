/*
 * Keeps one diagnostic register object per register number in a fixed array and lets callers read
 * or replace a slot by index.
 */
using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Die Diagnoseregister 0..255 eines Geräts, wie sie zuletzt empfangen wurden.
    /// </summary>
    public class DAODeviceRawData
    {
        /// <summary>
        /// The constructor fills this with valueless registers, so a read never returns null unless
        /// null is stored; an index outside 0 to REGISTERS-1 throws IndexOutOfRangeException.
        /// </summary>
        private readonly DAODiagnoseRegister[] register = new DAODiagnoseRegister[Helpers.REGISTERS];

        public DAODeviceRawData()
        {
            for (int i = 0; i < register.Length; i++)
            {
                register[i] = new DAODiagnoseRegister(i);
            }
        }

        public DAODiagnoseRegister GetDiagnoseRegisterAtIndex(int index)
        {
            return register[index];
        }

        public void SetDiagnoseRegisterAtIndex(int index, DAODiagnoseRegister diagnoseRegister)
        {
            register[index] = diagnoseRegister;
        }
    }
}
