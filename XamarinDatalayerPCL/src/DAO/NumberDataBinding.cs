/*
 * Holds the number of received telegrams and the counts of length, checksum and identifier errors
 * for display, each set through SetProperty from ChangeProperty.
 */
namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Zähler der empfangenen Telegramme und der Empfangsfehler für die Anzeige.
    /// </summary>
    public class NumberDataBinding : ChangeProperty
    {
        /// <summary>
        /// The counts are stored as strings, so callers format the numbers before setting them.
        /// </summary>
        private string _AnzahlTelegramme;
        public string AnzahlTelegramme { get => _AnzahlTelegramme; set => SetProperty(ref _AnzahlTelegramme, value); }

        private string _AnzahlFehlerLänge;
        public string AnzahlFehlerLänge { get => _AnzahlFehlerLänge; set => SetProperty(ref _AnzahlFehlerLänge, value); }

        private string _AnzahlFehlerPrüfsumme;
        public string AnzahlFehlerPrüfsumme { get => _AnzahlFehlerPrüfsumme; set => SetProperty(ref _AnzahlFehlerPrüfsumme, value); }

        private string _AnzahlFehlerKennung;
        public string AnzahlFehlerKennung { get => _AnzahlFehlerKennung; set => SetProperty(ref _AnzahlFehlerKennung, value); }
    }
}
