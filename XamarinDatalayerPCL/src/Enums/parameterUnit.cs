namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Einheiten, die bei Fahrenheit (angelsächsische Einheiten) umgerechnet werden; gleiche Zahlen wie EnumUnit
    /// (7 °C, 8 bar, 43 mm, 21 m).
    /// </summary>
    public enum parameterUnit
    {
        degreeCelsius = 7,
        bar = 8,
        /// <summary>
        /// 21 and 43 must stay equal to EnumUnit's numbers for these units.
        /// </summary>
        Kilolitre = 21,
        Millimeter = 43
    }
}
