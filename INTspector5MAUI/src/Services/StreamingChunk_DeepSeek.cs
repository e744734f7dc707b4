namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Ein Abschnitt des DeepSeek-Streams
    /// </summary>
    public class StreamingChunk_DeepSeek
    {
        /// <summary>
        /// One entry per answer variant in this chunk.
        /// </summary>
        public List<Choice_DeepSeek> Choices { get; set; }
        public UsageInfo_DeepSeek Usage { get; set; }
    }
}
