namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Eine Nachricht mit Inhaltsblöcken (Text und Bilder)
    /// </summary>
    public class MessageWithContent_Anthropic
    {
        public string Role { get; set; }
        /// <summary>
        /// A list of objects, so text and image blocks of different shapes fit into one message.
        /// </summary>
        public List<object> Content { get; set; }
    }
}
