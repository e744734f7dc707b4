namespace XamarinDatalayerPCL.Interfaces
{
    /// <summary>
    /// Kurze Meldung an den Benutzer (Toast), von der Plattform bereitgestellt.
    /// </summary>
    public interface IMessage
    {
        /// <summary>
        /// Returns void, so the caller gets no answer from the user.
        /// </summary>
        void ShortAlert(string message);
    }
}
