namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Ein Bildanhang einer Chat-Nachricht (Base64-kodiert)
    /// </summary>
    public class ChatAttachment
    {
        /// <summary>
        /// The defaults are empty. The Anthropic service skips attachments with a blank Base64.
        /// </summary>
        public string Base64 { get; set; } = string.Empty;
        public string MimeType { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
    }
}
