namespace INTspector5MAUI.Pages.Updater
{
    /// <summary>
    /// Eine Zeile des Update- oder Fehlerprotokolls
    /// </summary>
    public class UpdaterProtokoll
    {
        /// <summary>
        /// The page prefixes each message with a timestamp and a tab.
        /// </summary>
        public string Message { get; set; } = "";
    }
}
