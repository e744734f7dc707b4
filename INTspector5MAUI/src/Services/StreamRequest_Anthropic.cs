namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Anfrage an die Anthropic Messages API (Streaming)
    /// </summary>
    public class StreamRequest_Anthropic
    {
        public string Model { get; set; }
        /// <summary>
        /// Upper limit of tokens for the reply; Stream requests the answer as events.
        /// </summary>
        public int MaxTokens { get; set; }
        public List<SystemContent_Anthropic> System { get; set; }
        public List<MessageWithContent_Anthropic> Messages { get; set; }
        public bool Stream { get; set; }
    }
}
