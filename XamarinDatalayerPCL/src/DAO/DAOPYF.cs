using System.Collections.ObjectModel;
using XamarinDatalayerPCL.Enums;
using XamarinDatalayerPCL.Misc;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Der Ereignisspeicher (PYF) eines Geräts, gelesen mit Befehl 2B:
    /// <br/>Teilbereich 0 (Info): aktuelle Fehlernummer, Anzahl der Einträge in Bereich 1, Anzahl der Datensätze und Sensoren in Bereich 2.
    /// <br/>Teilbereich 1: die Einträge (Fehlercode, Betriebsstunden, Index im erweiterten Speicher), vom neuesten rückwärts gelesen.
    /// <br/>Teilbereich 2: der erweiterte Speicher (je Datensatz ein Wert je Sensor).
    /// </summary>
    public class DAOPYF
    {
        /// <summary>
        /// Prefix for the error log entries that INTError.ErrEintrag writes for this class.
        /// </summary>
        readonly string TAG = "XamarinDatalayerPCL.DAO.DAOPYF";

        /// <summary>
        /// Ein Eintrag des Ereignisspeichers
        /// </summary>
        public class PYFFehlerSpeicher : ChangeProperty
        {
            /// <summary>
            /// Position in der Anzeige (1 = neuester)
            /// </summary>
            public string AnzeigeIndex { get; set; }
            public int Datenpunkt { get; set; }
            public int Fehlernummer { get; set; }
            /// <summary>
            /// Freier Wert des Fehlers (4 Hex), ausgewertet über Fehlerliste.FW_IDs
            /// </summary>
            public string FreierWert { get; set; }
            public int ErrorType { get; set; }
            public int Betriebsstunden { get; set; }
            public string StrZeitstempel { get; set; }
            public bool ErweitertesEreignis { get; set; }
            public int IndexErweiterterSpeicher { get; set; }
            public int AnzahlEreignisse { get; set; }
            public string TelegrammData { get; set; }

            private bool _Beschrieben;
            public bool Beschrieben { get => _Beschrieben; set => SetProperty(ref _Beschrieben, value); }

            private bool _Clicked;
            public bool Clicked { get => _Clicked; set => SetProperty(ref _Clicked, value); }
        }

        /// <summary>
        /// Stand des Lesens und Aufbau des Speichers
        /// </summary>
        public class PYFInfo
        {
            public string TelegrammData { get; set; }
            public bool Lesevorgang { get; set; }
            public bool FertigGelesen { get; set; }
            public int AktuelleFehlerNr { get; set; }
            public int AnzahlDatenBereich1 { get; set; }
            public int AnzahlDatenBereich2 { get; set; }
            public int AnzahlSensorenBereich2 { get; set; }
            public int AnzahlNeueFehler { get; set; }
            public int AnzahlNeueErweiterteEreignisse { get; set; }
            public int AktuelleErweiterteEreignisNr { get; set; }
            /// <summary>
            /// Beschreibung der Sensoren des erweiterten Speichers (ErwFSpeicherInfo)
            /// </summary>
            public ErwFSpeicher[] SensorData { get; set; } = new ErwFSpeicher[0];
        }

        public PYFInfo Info { get; } = new PYFInfo();

        /// <summary>
        /// Erweiterter Speicher: je Datensatz die Sensorwerte; null, wenn das Gerät keinen hat
        /// </summary>
        public int[][] ErweiterterSpeicher { get; private set; }

        public string[] ErwTelegrammData { get; private set; }

        /// <summary>
        /// Die gelesenen Einträge, neuester zuerst (von UpdateFehlerSpeicherliste gebaut)
        /// </summary>
        public ObservableCollection<PYFFehlerSpeicher> Fehlerspeicherliste { get; } = new ObservableCollection<PYFFehlerSpeicher>();

        /// <summary>
        /// One slot per Datenpunkt; null means that entry has not been read yet. Starting empty
        /// keeps GetInfoAnzahlFehler at 0 and skips the loop in UpdateFehlerSpeicherliste.
        /// </summary>
        private PYFFehlerSpeicher[] fehlerspeicher = new PYFFehlerSpeicher[0];
        /// <summary>
        /// Kept until the next SetPYFFehlerspeicher and never cleared, so an entry stored without a
        /// new telegram carries the previous one.
        /// </summary>
        private string telegrammData;

        #region Info
        public void SetInfoAnzahlDatenBereich1(int anzahl)
        {
            // Every method here logs exceptions through INTError and returns normally, so callers
            // get no failure signal.
            try
            {
                Info.AnzahlDatenBereich1 = anzahl;
                // Replaces the array even when the count is unchanged, which discards every entry
                // already read.
                fehlerspeicher = new PYFFehlerSpeicher[anzahl];
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetInfoAnzahlDatenBereich1", ex);
            }
        }

        public int GetInfoAnzahlDatenBereich1()
        {
            return Info.AnzahlDatenBereich1;
        }

        public void SetInfoBereich2(int anzahlDaten, int anzahlSensoren)
        {
            try
            {
                Info.AnzahlDatenBereich2 = anzahlDaten;
                Info.AnzahlSensorenBereich2 = anzahlSensoren;
                // The sensor descriptions stay null slots until they are filled.
                Info.SensorData = new ErwFSpeicher[anzahlSensoren];
                // With zero or fewer data sets there is no extended memory. Both arrays become
                // null, no entry is marked ErweitertesEreignis, and SetPYFErweiterterSpeicher and
                // SetErwTelegrammData fail into the error log.
                if (anzahlDaten > 0)
                {
                    ErweiterterSpeicher = new int[anzahlDaten][];
                    ErwTelegrammData = new string[anzahlDaten];
                }
                else
                {
                    ErweiterterSpeicher = null;
                    ErwTelegrammData = null;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetInfoBereich2", ex);
            }
        }

        public int GetInfoAnzahlDatenBereich2()
        {
            return Info.AnzahlDatenBereich2;
        }

        public int GetInfoAnzahlSensorenBereich2()
        {
            return Info.AnzahlSensorenBereich2;
        }

        /// <summary>
        /// Setzt die aktuelle Fehlernummer des Geräts; neu zu lesen sind alle Einträge seit der zuletzt vollständig gelesenen
        /// Fehlernummer, beim ersten Lesen alle.
        /// </summary>
        /// <param name="fehlerNr"></param>
        public void SetInfoAktuelleFehlerNr(int fehlerNr)
        {
            try
            {
                int anzahl = Info.AnzahlDatenBereich1;
                // The difference can only be taken after a complete read. The first read, or an
                // empty area, counts all AnzahlDatenBereich1 entries as new.
                if (Info.FertigGelesen && anzahl > 0)
                {
                    // The double modulo keeps the result in 0..anzahl-1 when the number has
                    // wrapped, because C# % keeps the sign of the left operand. Example: anzahl
                    // 10, old 8, new 2 gives ((2-8)%10+10)%10 = 4. An unchanged number gives 0.
                    Info.AnzahlNeueFehler = ((fehlerNr - Info.AktuelleFehlerNr) % anzahl + anzahl) % anzahl;
                }
                else
                {
                    Info.AnzahlNeueFehler = anzahl;
                }
                // Stored only after the difference, which needs the previous number.
                Info.AktuelleFehlerNr = fehlerNr;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetInfoAktuelleFehlerNr", ex);
            }
        }

        public int GetInfoAktuelleFehlerNr()
        {
            return Info.AktuelleFehlerNr;
        }

        public int GetInfoAnzahlNeueFehler()
        {
            return Info.AnzahlNeueFehler;
        }

        public int GetInfoAnzahlNeueErweiterteEreignisse()
        {
            return Info.AnzahlNeueErweiterteEreignisse;
        }

        public int GetInfoAktuelleErweiterteEreignisNr()
        {
            return Info.AktuelleErweiterteEreignisNr;
        }

        /// <summary>
        /// Anzahl der gelesenen Einträge
        /// </summary>
        /// <returns></returns>
        public int GetInfoAnzahlFehler()
        {
            // Counts the filled slots, not the array length.
            return fehlerspeicher.Count(f => f != null);
        }

        public void SetInfoLesevorgang(bool lesevorgang)
        {
            Info.Lesevorgang = lesevorgang;
        }

        public bool GetInfoLesevorgang()
        {
            return Info.Lesevorgang;
        }

        public void SetInfoFertigGelesen(bool fertig)
        {
            Info.FertigGelesen = fertig;
        }

        public bool GetInfoFertigGelesen()
        {
            return Info.FertigGelesen;
        }
        #endregion

        #region Speicher
        /// <summary>
        /// Merkt das Telegramm des nächsten Eintrags (ohne STX und CR)
        /// </summary>
        /// <param name="telegramm"></param>
        public void SetTelegrammData(string telegramm)
        {
            telegrammData = telegramm;
        }

        /// <summary>
        /// Speichert einen Eintrag aus Teilbereich 1.
        /// <br/>Der Fehlercode enthält oben die Fehlernummer und darunter den freien Wert (je 16 Bit; bei 64 Bit die oberen 32 Bit).
        /// </summary>
        public void SetPYFFehlerspeicher(int datenpunkt, long fehlercode, int betriebsstunden, int indexErweitert, int anzahlEreignisse, EnumFlowControl vonWo)
        {
            try
            {
                // A code above 32 bits keeps only its upper 32 bits. Example: 0x0012ABCD gives
                // Fehlernummer 0x12 (18) and FreierWert "ABCD".
                long code = fehlercode > uint.MaxValue ? fehlercode >> 32 : fehlercode;
                PYFFehlerSpeicher eintrag = new PYFFehlerSpeicher()
                {
                    Datenpunkt = datenpunkt,
                    Fehlernummer = (int)((code >> 16) & 0xFFFF),
                    FreierWert = (code & 0xFFFF).ToString("X4"),
                    ErrorType = 1,
                    Betriebsstunden = betriebsstunden,
                    StrZeitstempel = betriebsstunden.ToString() + " h",
                    IndexErweiterterSpeicher = indexErweitert,
                    AnzahlEreignisse = anzahlEreignisse,
                    ErweitertesEreignis = anzahlEreignisse > 0 && ErweiterterSpeicher != null,
                    TelegrammData = telegrammData
                };
                // datenpunkt must lie in 0..AnzahlDatenBereich1-1. Otherwise the exception is
                // logged before either counter changes.
                fehlerspeicher[datenpunkt] = eintrag;

                if (Info.AnzahlNeueFehler > 0)
                {
                    Info.AnzahlNeueFehler--;
                }

                // The count of extended data sets still to read is capped at AnzahlDatenBereich2.
                if (eintrag.ErweitertesEreignis && Info.AnzahlNeueErweiterteEreignisse < Info.AnzahlDatenBereich2)
                {
                    // Entries arrive newest first, so the first marked entry gives the index where
                    // reading of Bereich 2 starts.
                    if (Info.AnzahlNeueErweiterteEreignisse == 0)
                    {
                        Info.AktuelleErweiterteEreignisNr = indexErweitert;
                    }
                    Info.AnzahlNeueErweiterteEreignisse++;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetPYFFehlerspeicher", ex);
            }
        }

        public void SetErwTelegrammData(int datenpunkt, string telegramm)
        {
            try
            {
                ErwTelegrammData[datenpunkt] = telegramm;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetErwTelegrammData", ex);
            }
        }

        /// <summary>
        /// Speichert einen Datensatz aus Teilbereich 2
        /// </summary>
        public void SetPYFErweiterterSpeicher(int datenpunkt, int index, int[] sensoren)
        {
            try
            {
                // Fails into the error log when ErweiterterSpeicher is null or datenpunkt is out
                // of range. The counter is then left unchanged.
                ErweiterterSpeicher[datenpunkt] = sensoren;
                // Counts down to zero and never below.
                if (Info.AnzahlNeueErweiterteEreignisse > 0)
                {
                    Info.AnzahlNeueErweiterteEreignisse--;
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".SetPYFErweiterterSpeicher", ex);
            }
        }

        /// <summary>
        /// Verwirft die gelesenen Einträge, damit der Speicher neu gelesen wird
        /// </summary>
        public void ResetPYFSpeicher()
        {
            try
            {
                // Sized from the current AnzahlDatenBereich1. ErweiterterSpeicher and
                // AktuelleFehlerNr are kept.
                fehlerspeicher = new PYFFehlerSpeicher[Info.AnzahlDatenBereich1];
                Info.AnzahlNeueFehler = 0;
                Info.AnzahlNeueErweiterteEreignisse = 0;
                // With FertigGelesen false, the next SetInfoAktuelleFehlerNr counts every entry as
                // new.
                Info.FertigGelesen = false;
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".ResetPYFSpeicher", ex);
            }
        }

        /// <summary>
        /// Baut die Liste der Einträge, vom neuesten (aktuelle Fehlernummer) rückwärts
        /// </summary>
        /// <param name="vonWo"></param>
        public void UpdateFehlerSpeicherliste(EnumFlowControl vonWo)
        {
            try
            {
                // Rebuilt from scratch on every call from the same objects held in fehlerspeicher.
                Fehlerspeicherliste.Clear();
                int anzahl = fehlerspeicher.Length;
                for (int i = 0; i < anzahl; i++)
                {
                    // Walks backwards from AktuelleFehlerNr and wraps around. Example: anzahl 10
                    // and AktuelleFehlerNr 2 visit slots 2, 1, 0, 9, 8, ... 3. An empty array
                    // skips the loop.
                    PYFFehlerSpeicher eintrag = fehlerspeicher[((Info.AktuelleFehlerNr - i) % anzahl + anzahl) % anzahl];
                    if (eintrag != null)
                    {
                        // One-based and counts only the shown entries, so empty slots leave no
                        // gaps in the numbering.
                        eintrag.AnzeigeIndex = (Fehlerspeicherliste.Count + 1).ToString();
                        eintrag.Beschrieben = true;
                        Fehlerspeicherliste.Add(eintrag);
                    }
                }
            }
            catch (Exception ex)
            {
                INTError.ErrEintrag(TAG + ".UpdateFehlerSpeicherliste", ex);
            }
        }
        #endregion
    }
}
