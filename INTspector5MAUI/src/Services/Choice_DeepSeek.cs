namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Eine Antwortvariante eines Stream-Abschnitts
    /// </summary>
    public class Choice_DeepSeek
    {
        /// <summary>
        /// Text fragment this answer variant carries in the chunk.
        /// </summary>
        public Delta_DeepSeek Delta { get; set; }
    }
}
