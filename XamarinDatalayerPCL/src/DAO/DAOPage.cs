using System.Collections.ObjectModel;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Eine Seite der Diagnoseanzeige mit ihren Werten (von CentralCommunication.SeitenFuellen aus Seite und TelegrammInfo gebaut).
    /// </summary>
    public class DAOPage
    {
        public int id { get; set; }
        public string seitenTitel { get; set; }
        public int position { get; set; }
        /// <summary>
        /// An ObservableCollection, so bound views see values being added and removed.
        /// </summary>
        public ObservableCollection<DAODisplayValue> werte { get; set; }
    }
}
