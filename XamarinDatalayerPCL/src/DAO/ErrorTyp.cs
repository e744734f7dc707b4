namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Art eines Fehlers (Fehlerliste.Art, DAOError.ErrorType); 1 und alle übrigen Werte sind Fehler.
    /// </summary>
    public enum ErrorTyp
    {
        /// <summary>
        /// The numbers are stored in Fehlerliste.Art, so they must keep these values.
        /// </summary>
        INTINFO = 2,
        INTSTATE = 3
    }
}
