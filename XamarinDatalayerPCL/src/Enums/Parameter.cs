namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Parameternummern, die die Datenschicht selbst liest (ParaLesen).
    /// </summary>
    public enum Parameter
    {
        /// <summary>
        /// The values are device parameter numbers; changing one reads a different parameter.
        /// </summary>
        PARA_NrPEFilenummer = 926,
        /// <summary>
        /// Parameterpasswort; 0 = keins
        /// </summary>
        PARA_Passwort = 927
    }
}
