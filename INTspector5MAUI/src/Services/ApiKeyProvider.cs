using System;
using INTspector5MAUI.Helpers;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Central provider for AI API keys. Keys are stored Base64-encoded in chunks.
    /// </summary>
    public static class ApiKeyProvider
    {
        // Cached clear keys after first decode
        private static string? _cachedAnthropicKey;
        private static string? _cachedOpenAIKey;
        private static string? _cachedDeepSeekKey;

        // --- Key parts (Base64-encoded UTF-8, joined and decoded at first use) ---
        private static readonly string[] KeyParts_Anthropic = new[]
        {
            "UExBQ0VIT0xERVI="
        };

        private static readonly string[] KeyParts_OpenAI = new[]
        {
            "UExBQ0VIT0xERVI="
        };

        private static readonly string[] KeyParts_DeepSeek = new[]
        {
            "UExBQ0VIT0xERVI="
        };

        // --- Public API ---

        /// <summary>
        /// Dispatches to the correct GetXxxKey() based on provider.
        /// </summary>
        public static string GetApiKey(AiProvider provider)
        {
            // Every failure, including an unknown provider or malformed Base64, is rethrown as one
            // InvalidOperationException without the original as inner exception.
            try
            {
                return provider switch
                {
                    AiProvider.Anthropic => GetAnthropicKey(),
                    AiProvider.OpenAI => GetOpenAIKey(),
                    AiProvider.DeepSeek => GetDeepSeekKey(),
                    _ => throw new ArgumentOutOfRangeException(nameof(provider))
                };
            }
            catch (Exception)
            {
                // Do NOT expose the key value in any exception or message
                throw new InvalidOperationException("API key could not be loaded.");
            }
        }

        // --- Private decode methods ---

        private static string GetAnthropicKey()
        {
            // No lock: concurrent first calls may each decode, but they store equal strings.
            if (_cachedAnthropicKey is not null) return _cachedAnthropicKey;

            // Parts are concatenated with no separator, so a split may fall anywhere; only the
            // joined string must be valid Base64.
            var combined = string.Join(string.Empty, KeyParts_Anthropic);
            // Throws FormatException on invalid Base64; the cache then stays null and the next
            // call retries the decode.
            var bytes = Convert.FromBase64String(combined);
            _cachedAnthropicKey = System.Text.Encoding.UTF8.GetString(bytes);
            return _cachedAnthropicKey;
        }

        /// <summary>
        /// Same join, decode and cache steps as the Anthropic key.
        /// </summary>
        private static string GetOpenAIKey()
        {
            if (_cachedOpenAIKey is not null) return _cachedOpenAIKey;

            var combined = string.Join(string.Empty, KeyParts_OpenAI);
            var bytes = Convert.FromBase64String(combined);
            _cachedOpenAIKey = System.Text.Encoding.UTF8.GetString(bytes);
            return _cachedOpenAIKey;
        }

        private static string GetDeepSeekKey()
        {
            if (_cachedDeepSeekKey is not null) return _cachedDeepSeekKey;

            var combined = string.Join(string.Empty, KeyParts_DeepSeek);
            var bytes = Convert.FromBase64String(combined);
            _cachedDeepSeekKey = System.Text.Encoding.UTF8.GetString(bytes);
            return _cachedDeepSeekKey;
        }
    }
}
