namespace INTspector5MAUI.ViewModels
{
    /// <summary>
    /// Ein Foto, das mit der nächsten Nachricht an die KI gesendet wird
    /// </summary>
    public class PendingAttachment
    {
        /// <summary>
        /// Base64 and ImageBytes are set independently, and nothing here keeps them in sync.
        /// </summary>
        public string Base64 { get; set; } = string.Empty;
        public string MimeType { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public byte[] ImageBytes { get; set; } = Array.Empty<byte>();
    }
}
