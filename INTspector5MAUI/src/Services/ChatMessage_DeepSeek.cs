namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Eine Nachricht an DeepSeek; Content ist ein Text oder eine Liste von Inhaltsblöcken
    /// </summary>
    public class ChatMessage_DeepSeek
    {
        public string Role { get; set; }
        /// <summary>
        /// Declared as object so that the serializer writes either a plain string or an array of
        /// blocks, based on the runtime type.
        /// </summary>
        public object Content { get; set; }
    }
}
