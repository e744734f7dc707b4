/*
 * Describes one error entry for display: code, short and long text, type, free value, absolute and
 * relative time, additional memory and timing text. Every member except timeDiffAbsolute is backed
 * by a private field and written through ChangeProperty.SetProperty.
 */
namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Ein Eintrag des Fehlerspeichers (Register 80-119) bzw. der Fehler eines Moduls, mit Texten aus der Fehlerliste.
    /// </summary>
    public class DAOError : ChangeProperty
    {
        private string _ErrorCode;
        public string ErrorCode { get => _ErrorCode; set => SetProperty(ref _ErrorCode, value); }

        private string _ErrorMessageShort;
        public string ErrorMessageShort { get => _ErrorMessageShort; set => SetProperty(ref _ErrorMessageShort, value); }

        private string _ErrorMessageLong;
        public string ErrorMessageLong { get => _ErrorMessageLong; set => SetProperty(ref _ErrorMessageLong, value); }

        /// <summary>
        /// The only numeric member besides timeDiffAbsolute; all the others are strings.
        /// </summary>
        private int _ErrorType;
        public int ErrorType { get => _ErrorType; set => SetProperty(ref _ErrorType, value); }

        private string _FreierWert;
        public string FreierWert { get => _FreierWert; set => SetProperty(ref _FreierWert, value); }

        private string _TimeAbsolut;
        public string TimeAbsolut { get => _TimeAbsolut; set => SetProperty(ref _TimeAbsolut, value); }

        private string _TimeDiff;
        public string TimeDiff { get => _TimeDiff; set => SetProperty(ref _TimeDiff, value); }

        /// <summary>
        /// The only member that bypasses SetProperty, so assigning it runs no base-class logic.
        /// </summary>
        public int timeDiffAbsolute { get; set; }

        private string _Zusatzspeicher;
        public string Zusatzspeicher { get => _Zusatzspeicher; set => SetProperty(ref _Zusatzspeicher, value); }

        private string _Zeitverhalten;
        public string Zeitverhalten { get => _Zeitverhalten; set => SetProperty(ref _Zeitverhalten, value); }

        private string _Greater_sign;
        public string Greater_sign { get => _Greater_sign; set => SetProperty(ref _Greater_sign, value); }
    }
}
