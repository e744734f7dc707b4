namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Parameternummern, die die Datenschicht selbst liest (ParaLesen).
    /// </summary>
    public enum Parameter
    {
        PARA_NrPEFilenummer = 926
    }
}
