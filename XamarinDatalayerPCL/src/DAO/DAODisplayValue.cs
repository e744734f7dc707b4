/*
 * Holds one value shown on a diagnosis page. It combines fixed layout data (position, telegram
 * block and value index, translation keys, formatting) with display state that changes as
 * telegrams arrive. The changing members are written through ChangeProperty.SetProperty; the
 * layout members are plain properties. The event memory takes two steps: EreignisListe is assigned
 * from outside, then InitializeEreignisspeicher copies it into DisplayEreignisspeicher.
 * DisplayEreignisspeicher starts as an empty collection rather than null.
 */
using System.Collections.ObjectModel;
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Wert einer Seite der Diagnoseanzeige (aus einer TelegrammInfo); Wert, Einheit, Diagramm und Fehlerlisten werden
    /// beim Empfang der Telegramme nachgeführt.
    /// </summary>
    public class DAODisplayValue : ChangeProperty
    {
        /// <summary>
        /// id through modul_FehlerNr are plain auto-properties, so assigning them does not go
        /// through SetProperty as Wert and the members below do.
        /// </summary>
        public int id { get; set; }
        public int anzeigeTyp { get; set; }
        /// <summary>
        /// Recomputed from anzeigeTyp on every read. A number with no matching EnumDisplayTyp
        /// member still casts without an exception and gives an unnamed enum value.
        /// </summary>
        public EnumDisplayTyp anzeigeTypEnum => (EnumDisplayTyp)anzeigeTyp;
        public int positionAufSeite { get; set; }
        public int TelegrammBlock { get; set; }
        public int TelVal { get; set; }
        public int einheit_ID { get; set; }
        public string Uebersetzungs_ID { get; set; }
        public string Uebersetzungs_ID_lang { get; set; }
        public string Formatierung { get; set; }
        public int AuswahlListeID { get; set; }
        public string[] buttonAuswahlListe { get; set; }
        public long timestamp { get; set; }
        public long modul_FehlerNr { get; set; }

        /// <summary>
        /// Fehler eines Moduls (Modulstatus)
        /// </summary>
        public DAOError DAOe { get; } = new DAOError();

        private string _Wert;
        public string Wert { get => _Wert; set => SetProperty(ref _Wert, value); }

        private string _Einheit;
        public string Einheit { get => _Einheit; set => SetProperty(ref _Einheit, value); }

        private string _Beschriftung;
        public string Beschriftung { get => _Beschriftung; set => SetProperty(ref _Beschriftung, value); }

        private string _BeschriftungStatus;
        public string BeschriftungStatus { get => _BeschriftungStatus; set => SetProperty(ref _BeschriftungStatus, value); }

        private int _AuswahlListeSelectedIndex;
        public int AuswahlListeSelectedIndex { get => _AuswahlListeSelectedIndex; set => SetProperty(ref _AuswahlListeSelectedIndex, value); }

        private bool _FehlerImageActive;
        public bool FehlerImageActive { get => _FehlerImageActive; set => SetProperty(ref _FehlerImageActive, value); }

        private bool _WaitImageActive;
        public bool WaitImageActive { get => _WaitImageActive; set => SetProperty(ref _WaitImageActive, value); }

        private DiagrammData _DiagrammData;
        public DiagrammData DiagrammData { get => _DiagrammData; set => SetProperty(ref _DiagrammData, value); }

        /// <summary>
        /// Stays null until it is assigned from outside, because nothing in this class creates it.
        /// </summary>
        private ObservableCollection<DAOError> _ErrorData;
        public ObservableCollection<DAOError> ErrorData { get => _ErrorData; set => SetProperty(ref _ErrorData, value); }

        /// <summary>
        /// Ereignisspeicher des Geräts (von CentralCommunication.RefreshMemory gesetzt)
        /// </summary>
        private ObservableCollection<DAOPYF.PYFFehlerSpeicher> _EreignisListe;
        public ObservableCollection<DAOPYF.PYFFehlerSpeicher> EreignisListe { get => _EreignisListe; set => SetProperty(ref _EreignisListe, value); }

        /// <summary>
        /// Die angezeigten Einträge des Ereignisspeichers
        /// </summary>
        private ObservableCollection<DAOPYF.PYFFehlerSpeicher> _DisplayEreignisspeicher = new ObservableCollection<DAOPYF.PYFFehlerSpeicher>();
        public ObservableCollection<DAOPYF.PYFFehlerSpeicher> DisplayEreignisspeicher { get => _DisplayEreignisspeicher; set => SetProperty(ref _DisplayEreignisspeicher, value); }

        /// <summary>
        /// Übernimmt den Ereignisspeicher in die Anzeige
        /// </summary>
        public void InitializeEreignisspeicher()
        {
            try
            {
                // The collection constructor copies the element references. Later adds or removals
                // on EreignisListe therefore do not reach the display, while the entries
                // themselves stay shared. A null EreignisListe gives an empty list.
                DisplayEreignisspeicher = new ObservableCollection<DAOPYF.PYFFehlerSpeicher>(EreignisListe ?? new ObservableCollection<DAOPYF.PYFFehlerSpeicher>());
            }
            catch (Exception ex)
            {
                // On failure the error is logged and DisplayEreignisspeicher keeps its previous
                // collection.
                Misc.INTError.ErrEintrag("XamarinDatalayerPCL.DAO.DAODisplayValue.InitializeEreignisspeicher", ex);
            }
        }
    }
}
