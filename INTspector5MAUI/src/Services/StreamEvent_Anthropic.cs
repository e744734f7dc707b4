namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Ein Ereignis des Anthropic-Streams (content_block_delta, message_delta, ...)
    /// </summary>
    public class StreamEvent_Anthropic
    {
        public string Type { get; set; }
        /// <summary>
        /// Which of Delta and Usage is filled depends on Type.
        /// </summary>
        public Delta_Anthropic Delta { get; set; }
        public UsageInfo_Anthropic Usage { get; set; }
    }
}
