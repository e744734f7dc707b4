namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Einheit eines Werts (TelegrammInfo.Einheit_ID, LogInfo.Einheit_ID, ParaDaten.Einheit_ID); IdUnitToUnitText macht daraus den Text.
    /// <br/>Die Zahlen folgen der Reihenfolge in IdUnitToUnitText ("??16" Codiert, "??17" ModuleState, "??19" Frei) und den Vergleichen
    /// im Code: 7 Celsius und 8 Bar werden bei Fahrenheit umgerechnet (°F, PSI), 21 und 43 ebenso (Zoll), 23 digital,
    /// 24 und 38 hängen vom Gerät ab (Register 207 bzw. Parameter 981) und werden beim Empfang von Register 207/25 neu gesetzt.
    /// <br/>EN_Tag, EN_Stunde, EN_Minute, EN_Sekunde sind die Namen der App für Tag, Stunde, Minute, Sekunde.
    /// </summary>
    public enum EnumUnit
    {
        Leer = 0,
        Minute = 1,
        /// <summary>
        /// EN_ names share their number, so Enum.ToString may yield either name.
        /// </summary>
        EN_Minute = Minute,
        Sekunde = 2,
        EN_Sekunde = Sekunde,
        Ampere = 3,
        Volt = 4,
        Ohm = 5,
        kOhm = 6,
        /// <summary>
        /// Units 7 and 8 are converted when Fahrenheit is on. parameterUnit uses the same numbers,
        /// so neither may be renumbered.
        /// </summary>
        Celsius = 7,
        Bar = 8,
        MiliAmpere = 9,
        Kelvin = 10,
        Kelvin_pro_Sekunde = 11,
        KiloWatt = 12,
        Stunde = 13,
        EN_Stunde = Stunde,
        Ohm_pro_100ms = 14,
        Watt = 15,
        Codiert = 16,
        ModuleState = 17,
        Hertz = 18,
        Frei = 19,
        Prozent = 20,
        Meter_pro_Sekunde = 21,
        AmpereStunde = 22,
        Digital = 23,
        /// <summary>
        /// 24 and 38 are rewritten when register 207/25 arrives, so a stored unit may change
        /// afterwards.
        /// </summary>
        Berechnung4 = 24,
        KiloVar = 25,
        KiloVA = 26,
        KiloVarStunden = 27,
        IM_MultiFunk_MotTempIn = 28,
        IM_MultiFunk_MotTempIn_904 = 29,
        IM_MultiFunk_TempIn1 = 30,
        IM_MultiFunk_TempIn1_p674 = 31,
        IM_MultiFunk_Analog1_p981 = 32,
        IM_MultiFunk_TempIn2 = 33,
        IM_MultiFunk_TempIn2_p690 = 34,
        IM_MultiFunk_LekaIn1 = 35,
        IM_MultiFunk_LekaIn1_p706 = 36,
        IM_MultiFunk_LekaIn2 = 37,
        Berechnung4_p = 38,
        Tag = 39,
        EN_Tag = Tag,
        KiloWattStunde = 40,
        IM_MultiFunk_SchaltIn1_p906 = 41,
        Gramm = 42,
        Millimeter_pro_Sekunde = 43,
        Grad_Fahrenheit = 44
    }
}
