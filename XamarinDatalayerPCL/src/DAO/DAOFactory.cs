using System.Collections.Generic;
using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Die erkannten Geräte (je ein DAODeviceSimpleNew mit seinen Rohdaten) und das aktive Gerät.
    /// </summary>
    public class DAOFactory
    {
        readonly string TAG = "XamarinDatalayerPCL.DAO.DAOFactory";

        private readonly List<DAODeviceSimpleNew> lDAOGeraeteSimple = new List<DAODeviceSimpleNew>();
        /// <summary>
        /// -1 means no device is active. With -1, the active-device getters return null.
        /// </summary>
        private int aktivesGeraet = -1;

        public void AddDAOGeraetSimple(DAODeviceSimpleNew dAODeviceSimple)
        {
            try
            {
                // Duplicates are not checked. A device's index is its position in insertion order.
                lDAOGeraeteSimple.Add(dAODeviceSimple);
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".AddDAOGeraetSimple", ex);
            }
        }

        /// <summary>
        /// Gerät an der Stelle index, null wenn es dort keins gibt
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DAODeviceSimpleNew GetDAOGeraetSimpleAtIndex(int index)
        {
            // Out-of-range indexes, including -1, return null instead of throwing.
            if (index >= 0 && index < lDAOGeraeteSimple.Count)
            {
                return lDAOGeraeteSimple[index];
            }
            return null;
        }

        public DAODeviceSimpleNew GetDAOGeraet(int index)
        {
            return GetDAOGeraetSimpleAtIndex(index);
        }

        /// <summary>
        /// Rohdaten (Diagnoseregister) des Geräts an der Stelle index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DAODeviceRawData GetDAORohdatenAtIndex(int index)
        {
            // Null when there is no device at index or the device has no raw data.
            return GetDAOGeraetSimpleAtIndex(index)?.dAODeviceRawData;
        }

        public DAODeviceSimpleNew GetAktivesDAOGeraetSimple()
        {
            return GetDAOGeraetSimpleAtIndex(aktivesGeraet);
        }

        public DAODeviceRawData GetAktiveDAORohdaten()
        {
            return GetAktivesDAOGeraetSimple()?.dAODeviceRawData;
        }

        /// <summary>
        /// Index des aktiven Geräts, -1 wenn keins aktiv ist
        /// </summary>
        /// <returns></returns>
        public int GetAktivesGeraetIndex()
        {
            return aktivesGeraet;
        }

        public void SetAktivesDAOGeraetSimple(int index)
        {
            // No range check, so an invalid index is stored as given and the active-device getters
            // then return null.
            aktivesGeraet = index;
        }

        public List<DAODeviceSimpleNew> GetAllDAOGeraete()
        {
            // Returns the internal list itself, so changes made by the caller change the factory's
            // device list.
            return lDAOGeraeteSimple;
        }

        public int GetDAOGeraeteAnzahl()
        {
            return lDAOGeraeteSimple.Count;
        }

        /// <summary>
        /// Merkt, ob das Gerät vollständig in der Datenbank gefunden wurde (isListed = true)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isListed"></param>
        public void SetDeviceListedInDatabase(int index, bool isListed)
        {
            try
            {
                // For an index with no device this throws a NullReferenceException. It is logged
                // and no flag is set.
                GetDAOGeraetSimpleAtIndex(index).IsListedInDatabase = isListed;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetDeviceListedInDatabase", ex);
            }
        }

        /// <summary>
        /// Merkt, dass das Gerät nur über seine Familie bzw. eine andere Version der Datenbank gefunden wurde
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isRestricted"></param>
        public void SetRestrictedDevice(int index, bool isRestricted)
        {
            try
            {
                GetDAOGeraetSimpleAtIndex(index).IsRestrictedDevice = isRestricted;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetRestrictedDevice", ex);
            }
        }
    }
}
