namespace XamarinDatalayerPCL.Interfaces
{
    /// <summary>
    /// Ablageorte der App, von der Plattform bereitgestellt.
    /// </summary>
    public interface IFileHelperService
    {
        /// <summary>
        /// Each platform supplies its own folder for these paths.
        /// </summary>
        string RENTADEX_Databasepath();

        string RENTADEX_Datasheetpath();

        void RENTADEX_SaveFile(string path, string filename, string extension);
    }
}
