/*
 * Streams chat replies from the Anthropic Messages API into a ChatMessage that the UI shows. The
 * constructor loads the key from ApiKeyProvider and sets headers that go with every request, while
 * SetPromptForDevice chooses the system prompt. StreamResponseAsync builds the message list with
 * BuildApiMessages, posts a streaming request and passes the response to ProcessStreamAsync. That
 * method appends each text delta and writes the growing text onto the main thread. The caller
 * passes the whole conversation on every call, and only the chosen system prompt is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using INTspector5MAUI.Helpers;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// Anthropic Claude streaming client (Messages API).
    /// Implements IChatService.
    /// </summary>
    public class ChatService_Anthropic : IChatService
    {
        private const string ApiBaseUrl = "https://api.anthropic.com/v1/messages";
        private const string DefaultModel = "claude-sonnet-4-5";
        private const string AnthropicVersion = "2023-06-01";

        private readonly HttpClient _httpClient;
        private readonly JsonSerializerOptions _jsonOptions;

        /// <summary>
        /// Holds the full system prompt, including any language prefix, and is sent with every
        /// request until SetPromptForDevice replaces it.
        /// </summary>
        private string? _activeSystemPrompt;

        // --- Claude-specific: image history limit ---
        private const int MaxImagesInHistory = 5;

        public AiProvider Provider => AiProvider.Anthropic;

        private DeviceType _currentDeviceType = DeviceType.NotImplemented;

        public ChatService_Anthropic()
        {
            // GetApiKey turns any decoding failure into an InvalidOperationException, so a bad key
            // makes this constructor throw before any client exists.
            var apiKey = ApiKeyProvider.GetApiKey(AiProvider.Anthropic);

            _httpClient = new HttpClient
            {
                BaseAddress = new Uri(App.GetAIServiceAddress("https://api.anthropic.com/")),
                Timeout = TimeSpan.FromMinutes(2)
            };

            // These default headers go on every request sent through this client, so each call
            // carries the key, the API version and the prompt-caching beta flag.
            _httpClient.DefaultRequestHeaders.Add("x-api-key", apiKey);
            _httpClient.DefaultRequestHeaders.Add("anthropic-version", AnthropicVersion);
            _httpClient.DefaultRequestHeaders.Add("anthropic-beta", "prompt-caching-2024-07-31");

            // SnakeCaseLower turns the request properties into the API's field names, so MaxTokens
            // is written as max_tokens and CacheControl as cache_control. Null properties are left
            // out of the JSON.
            _jsonOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };

            // Until SetPromptForDevice is called, the compressor prompt is used, with no language
            // prefix.
            _activeSystemPrompt = BuildSystemPrompt_Compressor();
        }

        public void SetPromptForDevice(DeviceType deviceType, string languageName)
        {
            _currentDeviceType = deviceType;
            // Only INT69PYFDiagnose gets the pump prompt. Every other device type, including the
            // NotImplemented default, falls back to the compressor prompt.
            var devicePrompt = deviceType == DeviceType.INT69PYFDiagnose
                ? BuildSystemPrompt_Pump()
                : BuildSystemPrompt_Compressor();

            // The language rule goes before the device instructions so that it opens the system
            // prompt.
            _activeSystemPrompt =
                $"CRITICAL: You MUST respond exclusively in {languageName}. " +
                $"Every single response, including questions and warnings, must be in {languageName}, " +
                $"regardless of the language of these instructions.\n\n" +
                devicePrompt;
        }

        private static string BuildSystemPrompt_Pump()
        {
            var instructions = PromptService.SystemPrompt_Pump;
            // On WinUI one fixed extra instruction line is appended to the shared prompt text.
            // Other platforms get the prompt unchanged.
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
                instructions += Environment.NewLine + "Verwende keine Emojis in deinen Antworten.";
            return instructions;
        }

        private static string BuildSystemPrompt_Compressor()
        {
            var instructions = PromptService.SystemPrompt_Compressor;
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
                instructions += Environment.NewLine + "Verwende keine Emojis in deinen Antworten.";
            return instructions;
        }

        // --- IChatService ---

        public void ResetConversation()
        {
            // Stateless — history is always passed in from ChatPage.
        }

        public async Task StreamResponseAsync(
            ChatMessage assistantMessage,
            string userText,
            List<ChatAttachment> attachments,
            List<ChatMessage> conversationHistory,
            bool isFirstTurn,
            string? contextPayload,
            CancellationToken cancellationToken = default)
        {
            // The first turn sends the prepared context payload in place of the user's words.
            // Later turns wrap the text, so "yes" becomes "User response: yes".
            var payloadText = isFirstTurn
                ? contextPayload!
                : $"User response: {userText}";

            var messages = BuildApiMessages(
                conversationHistory,
                assistantMessage,
                payloadText,
                attachments,
                isFirstTurn);

            // The system prompt goes as one text block marked with ephemeral cache control, so the
            // API can reuse it across turns.
            var systemContentBlocks = new List<SystemContent_Anthropic>
            {
                new()
                {
                    Type = "text",
                    Text = _activeSystemPrompt,
                    CacheControl = new CacheControl_Anthropic { Type = "ephemeral" }
                }
            };

            // MaxTokens caps the length of each reply at 4096 tokens. Stream = true makes the API
            // answer with server-sent events, which ProcessStreamAsync reads.
            var request = new StreamRequest_Anthropic
            {
                Model = DefaultModel,
                MaxTokens = 4096,
                System = systemContentBlocks,
                Messages = messages,
                Stream = true
            };

            var json = JsonSerializer.Serialize(request, _jsonOptions);
            using var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
            using var httpRequest = new HttpRequestMessage(HttpMethod.Post, "v1/messages") { Content = httpContent };
            // ResponseHeadersRead returns as soon as the headers arrive, so the body can be read
            // while the server is still sending it.
            using var response = await _httpClient.SendAsync(
                httpRequest,
                HttpCompletionOption.ResponseHeadersRead,
                cancellationToken).ConfigureAwait(false);

            // On a non-success status the response body is read and put into the exception message
            // along with the status code.
            if (!response.IsSuccessStatusCode)
            {
                var error = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                throw new HttpRequestException($"API Error ({response.StatusCode}): {error}");
            }

            await ProcessStreamAsync(response, assistantMessage, cancellationToken);
        }

        // --- Message construction with rolling image window ---

        /// <summary>
        /// Builds the Messages API messages array.
        ///
        /// Image window rule: images are included starting from the most recent user message
        /// and working backwards until MaxImagesInHistory images have been collected.
        /// All older images are stripped. The current turn's images always consume
        /// from the total budget (the newest message gets priority).
        /// </summary>
        private List<MessageWithContent_Anthropic> BuildApiMessages(
            List<ChatMessage> history,
            ChatMessage assistantMessage,
            string payloadText,
            List<ChatAttachment> currentAttachments,
            bool isFirstTurn)
        {
            var messages = new List<MessageWithContent_Anthropic>();

            // With no history on the first turn, the request is a single user message made of the
            // payload and the current attachments.
            if (isFirstTurn && history.Count == 0)
            {
                messages.Add(BuildApiMessageFromTextAndAttachments("user", payloadText, currentAttachments));
                return messages;
            }

            // The current turn's attachments count against the five-image budget first. For
            // example, with 2 current images, a newer message with 2 images brings the total to 4
            // and fits. An older message with 2 would make 6 and is stripped, but an even older
            // message with 1 still fits at 5.
            int imagesUsed = currentAttachments.Count;
            var filteredHistory = new List<(ChatMessage Message, bool IsCurrentUserMessage)>();

            // Walking from the newest message backwards lets newer messages claim the image budget
            // first. Inserting at index 0 restores chronological order.
            for (int i = history.Count - 1; i >= 0; i--)
            {
                var msg = history[i];
                // The assistant message that is being filled by this call is left out, so its
                // partial text is never sent back.
                if (msg == assistantMessage) continue;

                bool includeImages = false;
                if (msg.IsUser && msg.Attachments.Count > 0 &&
                    (imagesUsed + msg.Attachments.Count) <= MaxImagesInHistory)
                {
                    includeImages = true;
                    imagesUsed += msg.Attachments.Count;
                }

                filteredHistory.Insert(0, (msg, includeImages));
            }

            for (int i = 0; i < filteredHistory.Count; i++)
            {
                var (msg, includeImages) = filteredHistory[i];

                // A user message in the last position stands for the current turn. It is sent as
                // the payload text with the current attachments, not with its stored content and
                // images.
                bool isLastUserEntry = (i == filteredHistory.Count - 1) && msg.IsUser;

                if (isLastUserEntry)
                {
                    messages.Add(BuildApiMessageFromTextAndAttachments(
                        "user", payloadText, currentAttachments));
                }
                else if (msg.IsUser)
                {
                    var images = includeImages
                        ? msg.Attachments.ToList()
                        : new List<ChatAttachment>();
                    messages.Add(BuildApiMessageFromTextAndAttachments("user", msg.Content, images));
                }
                else
                {
                    messages.Add(new MessageWithContent_Anthropic
                    {
                        Role = "assistant",
                        Content = new List<object>
                        {
                            new { type = "text", text = msg.Content }
                        }
                    });
                }
            }

            // If the history held nothing but the assistant message being filled, the payload is
            // still sent as one user message.
            if (messages.Count == 0)
            {
                messages.Add(BuildApiMessageFromTextAndAttachments("user", payloadText, currentAttachments));
            }

            return messages;
        }

        private static MessageWithContent_Anthropic BuildApiMessageFromTextAndAttachments(
            string role,
            string text,
            List<ChatAttachment> attachments)
        {
            var contentBlocks = new List<object>();

            foreach (var attachment in attachments)
            {
                // Attachments with empty Base64 data are skipped, so no image block goes out
                // without data. Images come before the text block.
                if (string.IsNullOrWhiteSpace(attachment.Base64)) continue;
                contentBlocks.Add(new
                {
                    type = "image",
                    source = new
                    {
                        type = "base64",
                        media_type = attachment.MimeType,
                        data = attachment.Base64
                    }
                });
            }

            if (!string.IsNullOrWhiteSpace(text))
                contentBlocks.Add(new { type = "text", text });

            // An empty content list is replaced by a single empty text block, so every message has
            // at least one block.
            if (contentBlocks.Count == 0)
                contentBlocks.Add(new { type = "text", text = string.Empty });

            return new MessageWithContent_Anthropic
            {
                Role = role,
                Content = contentBlocks
            };
        }

        // --- SSE stream reader (Anthropic-specific event structure) ---

        private async Task ProcessStreamAsync(
            HttpResponseMessage response,
            ChatMessage assistantMessage,
            CancellationToken cancellationToken)
        {
            var contentBuilder = new StringBuilder();

            await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
            using var reader = new StreamReader(stream);
            while (!reader.EndOfStream)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var line = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
                // Only server-sent event lines that start with "data: " carry JSON. Event-name
                // lines and blank separators are skipped.
                if (string.IsNullOrEmpty(line) || !line.StartsWith("data: "))
                    continue;

                // Removes the six-character "data: " prefix.
                var jsonData = line.Substring(6);
                if (jsonData == "[DONE]")
                    break;

                try
                {
                    var eventData = JsonSerializer.Deserialize<StreamEvent_Anthropic>(jsonData, _jsonOptions);

                    // Only text deltas add to the reply. Other event types such as block start and
                    // stop are ignored here.
                    if (eventData?.Type == "content_block_delta" &&
                        eventData.Delta?.Type == "text_delta" &&
                        eventData.Delta.Text != null)
                    {
                        contentBuilder.Append(eventData.Delta.Text);
                        // The accumulated text is copied into a local string before the hand-off,
                        // so the UI gets a fixed snapshot while the builder keeps growing. Each
                        // delta replaces the whole Content rather than appending to it.
                        var currentContent = contentBuilder.ToString();

                        // Content is set on the main thread because the message is shown in the
                        // UI, while this loop runs off it after ConfigureAwait(false).
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            assistantMessage.Content = currentContent;
                        });
                    }

                    // Log cache metrics on message_delta (Anthropic-specific)
                    if (eventData?.Type == "message_delta" && eventData.Usage != null)
                    {
                        LogCacheUsage(eventData.Usage);
                    }
                }
                catch (JsonException)
                {
                    // skip malformed chunks
                }
            }
        }

        private static void LogCacheUsage(UsageInfo_Anthropic usage)
        {
            if (usage.CacheCreationInputTokens > 0 || usage.CacheReadInputTokens > 0)
            {
            }
        }
    }
}
