/*
 * Serves as a plain holder with only auto-properties; apart from ActiveLogFile, which starts as an
 * empty string, every reference member is null until assigned.
 */
using System.Collections.ObjectModel;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein erkanntes oder gewähltes Gerät: Artikel, Version, Rohdaten, die Datensätze aus der Datenbank und die Seiten der Anzeige.
    /// </summary>
    public class DAODeviceSimpleNew
    {
        public string ArticleName { get; set; }
        public string ArticleNameHeader { get; set; }
        public string ArticleNr { get; set; }
        public string FamArtikel { get; set; }
        public string SerialNumberHeader { get; set; }

        public int Address { get; set; }
        public int Device_ID { get; set; }
        public int VariantNr { get; set; }
        public int Visu_ID { get; set; }
        /// <summary>
        /// Held as System.Version, so comparisons go component by component.
        /// </summary>
        public Version DeviceVersion { get; set; }
        public long TimeStamp { get; set; }
        public int LapCounter { get; set; }

        public bool IsDataComplete { get; set; }
        public bool IsErwFehlerspeicher { get; set; }
        public bool IsLiveDataActive { get; set; }
        public bool IsListedInDatabase { get; set; }
        public bool IsRestrictedDevice { get; set; }

        public DAODevice dAODevice { get; set; }
        public DAODeviceRawData dAODeviceRawData { get; set; }
        public DAODeviceList dAODeviceList { get; set; }
        public DAODeviceFamily dAODeviceFamily { get; set; }
        public DAODeviceFamilyVersions dAODeviceFamilyVersions { get; set; }
        public DAOParaDeviceVersion dAOParaDeviceVersion { get; set; }

        /// <summary>
        /// No collection is created here, so dAOPages is null until one is assigned; as an
        /// ObservableCollection it lets a bound view see later adds and removes.
        /// </summary>
        public ObservableCollection<DAOPage> dAOPages { get; set; }
        public DAOParaRegister[] dAOParaRegister { get; set; }
        public DiagrammData liveData { get; set; }
        public string ActiveLogFile { get; set; } = "";
    }
}
