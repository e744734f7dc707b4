/*
 * Holds a stream event's prompt-cache token counts: tokens written into the cache and tokens read
 * from it.
 */
namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Token-Verbrauch des Prompt-Caches
    /// </summary>
    public class UsageInfo_Anthropic
    {
        public int CacheCreationInputTokens { get; set; }
        public int CacheReadInputTokens { get; set; }
    }
}
