namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Ein Block des System-Prompts (mit Prompt-Caching)
    /// </summary>
    public class SystemContent_Anthropic
    {
        public string Type { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Cache marker for this block of the system prompt.
        /// </summary>
        public CacheControl_Anthropic CacheControl { get; set; }
    }
}
