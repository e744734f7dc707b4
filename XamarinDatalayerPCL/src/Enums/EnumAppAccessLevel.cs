namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Zugriffsstufe der App (DataCentral accessLevel 0..3: Endkunde E, OEM O, Rentadex K, Updater K).
    /// </summary>
    public enum EnumAppAccessLevel
    {
        /// <summary>
        /// No member holds 0, so the end-customer level 0 prints as the bare number.
        /// </summary>
        OEM = 1,
        Rentadex = 2,
        Updater = 3
    }
}
