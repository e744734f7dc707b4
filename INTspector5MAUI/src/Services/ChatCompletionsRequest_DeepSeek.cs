/*
 * Request body for a DeepSeek chat completion: model, message list, stream flag, token limit and
 * sampling temperature.
 */
namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Anfrage an den DeepSeek Chat-Completions-Endpoint (Streaming)
    /// </summary>
    public class ChatCompletionsRequest_DeepSeek
    {
        public string Model { get; set; }
        public List<ChatMessage_DeepSeek> Messages { get; set; }
        public bool Stream { get; set; }
        public int MaxTokens { get; set; }
        public double Temperature { get; set; }
    }
}
