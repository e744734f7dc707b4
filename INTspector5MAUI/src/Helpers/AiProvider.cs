/*
 * Identifies which AI chat backend a chat service talks to.
 */
namespace INTspector5MAUI.Helpers
{
    public enum AiProvider
    {
        OpenAI,
        Anthropic,
        DeepSeek
    }
}
