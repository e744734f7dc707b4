namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// App-Varianten (Einstellung "Variante"): bestimmen Farben, Symbole und die Geräteauswahl.
    /// 0 = Standard, 1 = valrerix, 2 = drasator, 4 = wellanor (siehe Symbole in DatamanagementFileVM).
    /// </summary>
    public static class Variante
    {
        public const int Standard = 0;
        public const int JALLANIA = 1;
        public const int DRASATOR = 2;
        public const int STERLING = 3;
        public const int HDPure = 4;

        /// <summary>
        /// These aliases share values with the constants above, so one switch can list either an
        /// alias or its target, never both.
        /// </summary>
        public const int RENTADEX_ORIGINAL = Standard;
        public const int AIR_SENSOR = JALLANIA;
        public const int DRASATOR_INTEGRATION = DRASATOR;
        public const int MONITORING_ACTUAL = STERLING;
        public const int PERFECT_INTsPECTOR = HDPure;
    }
}
