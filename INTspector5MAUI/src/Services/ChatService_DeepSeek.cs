/*
 * Sends one chat turn to the DeepSeek chat-completions endpoint and streams the reply into an
 * existing assistant ChatMessage. StreamResponseAsync chooses the text to send, BuildApiMessages
 * turns the local history into a system-plus-turns list, and the request is serialized with
 * snake_case names. ProcessStreamAsync then reads the server-sent-event lines and writes the
 * growing text back on the main thread. The system prompt is the shared state: the constructor
 * sets the compressor prompt, and SetPromptForDevice replaces it for all later turns. Each request
 * resends the whole history and only message text, so nothing is kept between calls.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using INTspector5MAUI.Helpers;

namespace INTspector5MAUI.Services
{
    /// <summary>
    /// DeepSeek-API-Anbindung über den kompatiblen OpenAI-Endpoint.
    ///
    /// Auth: Bearer-Token aus <see cref="ApiKeyProvider"/> (Provider.DeepSeek).
    ///
    /// Bildanhänge bleiben im lokalen Chat; an die API wird nur der Text gesendet.
    /// </summary>
    public class ChatService_DeepSeek : IChatService
    {
        private const string ApiBaseUrl = "https://api.deepseek.com/chat/completions";
        private const string DefaultModel = "deepseek-chat";
        private readonly HttpClient _httpClient;
        private readonly JsonSerializerOptions _jsonOptions;
        /// <summary>
        /// Rebuilt by SetPromptForDevice and read on every request, where BuildApiMessages always
        /// puts it first as the system message.
        /// </summary>
        private string _activeSystemPrompt;

        // Maximale Anzahl von Bildern in der Konversations-Historie
        private const int MaxImagesInHistory = 5;

        public AiProvider Provider => AiProvider.DeepSeek;

        // Aktueller Gerätetyp.
        private DeviceType _currentDeviceType = DeviceType.NotImplemented;

        // ========== Konstruktor ==========

        public ChatService_DeepSeek()
        {
            // The key is read once here, so this instance keeps using it for its whole lifetime.
            var apiKey = ApiKeyProvider.GetApiKey(AiProvider.DeepSeek);
            // One client per service instance, reused for every request, so the Authorization and
            // Accept headers are set once as defaults.
            _httpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(2) };
            _httpClient.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", apiKey);
            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(
                new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            // SnakeCaseLower turns MaxTokens into max_tokens on the way out. ProcessStreamAsync
            // reuses these options to read choices, delta and usage. WhenWritingNull drops null
            // properties from the request body.
            _jsonOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };

            // Until SetPromptForDevice runs, requests use the bare compressor prompt, with no
            // language instruction.
            _activeSystemPrompt = BuildSystemPrompt_Compressor();
        }

        // ========== Prompt-Verwaltung ==========

        public void SetPromptForDevice(DeviceType deviceType, string languageName)
        {
            _currentDeviceType = deviceType;

            // Only INT69PYFDiagnose gets the pump prompt; every other value, including
            // NotImplemented, falls back to the compressor prompt.
            var devicePrompt = deviceType == DeviceType.INT69PYFDiagnose
                ? BuildSystemPrompt_Pump()
                : BuildSystemPrompt_Compressor();

            // The language rule comes before the device prompt, so it is the first thing in the
            // system message.
            _activeSystemPrompt =
                $"CRITICAL: You MUST respond exclusively in {languageName}. " +
                $"Every single response, including questions and warnings, must be in {languageName}, " +
                $"regardless of the language of these instructions.\n\n" +
                devicePrompt;
        }

        private static string BuildSystemPrompt_Pump() => PromptService.SystemPrompt_Pump;

        private static string BuildSystemPrompt_Compressor() => PromptService.SystemPrompt_Compressor;

        // ========== IChatService ==========

        public void ResetConversation()
        {
            // DeepSeek-Chatcompletions sind stateless — die Historie wird je Turn
            // mitgesendet. Nichts zurückzusetzen.
        }

        /// <summary>
        /// Builds the full message list, posts it with streaming enabled and awaits
        /// ProcessStreamAsync, so the task completes only when the stream ends or fails. On the
        /// first turn, contextPayload replaces userText as the text of the newest user message.
        /// </summary>
        public async Task StreamResponseAsync(
            ChatMessage assistantMessage,
            string userText,
            List<ChatAttachment> attachments,
            List<ChatMessage> conversationHistory,
            bool isFirstTurn,
            string contextPayload,
            CancellationToken cancellationToken = default)
        {
            // Beim ersten Turn wird contextPayload statt userText gesendet.
            string payloadText = isFirstTurn ? contextPayload : userText;

            // Baue die vollständige Message-Liste: System + History (Turn 1..n)
            var apiMessages = BuildApiMessages(conversationHistory, assistantMessage, payloadText, attachments, isFirstTurn);

            // Stream must stay true, because ProcessStreamAsync parses only "data:" event lines
            // and would find none in a plain JSON reply.
            var requestBody = new ChatCompletionsRequest_DeepSeek
            {
                Model = DefaultModel,
                Messages = apiMessages,
                Stream = true,
                MaxTokens = 4096,
                Temperature = 0.7
            };

            var json = JsonSerializer.Serialize(requestBody, _jsonOptions);
            using var httpContent = new StringContent(json, Encoding.UTF8, "application/json");

            // The endpoint constant is passed through App.GetAIServiceAddress, so the address
            // actually used is whatever that returns.
            using var httpRequest = new HttpRequestMessage(HttpMethod.Post, App.GetAIServiceAddress(ApiBaseUrl))
            {
                Content = httpContent
            };

            // ResponseHeadersRead returns as soon as the headers arrive, so the body can be read
            // while it is still streaming. Without it, the whole reply would be buffered first and
            // the UI would only get the text at the end.
            using var response = await _httpClient.SendAsync(
                httpRequest, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                .ConfigureAwait(false);

            // On failure, the error body goes into the exception and the stream is never read, so
            // assistantMessage keeps its current content.
            if (!response.IsSuccessStatusCode)
            {
                var errorBody = await response.Content.ReadAsStringAsync(cancellationToken)
                    .ConfigureAwait(false);
                throw new HttpRequestException($"API Error ({response.StatusCode}): {errorBody}");
            }

            await ProcessStreamAsync(response, assistantMessage, cancellationToken);
        }

        // ========== API-Nachrichtenaufbau ==========

        private List<ChatMessage_DeepSeek> BuildApiMessages(
            List<ChatMessage> history,
            ChatMessage assistantMessage,
            string payloadText,
            List<ChatAttachment> currentAttachments,
            bool isFirstTurn)
        {
            var messages = new List<ChatMessage_DeepSeek>();
            messages.Add(new ChatMessage_DeepSeek { Role = "system", Content = _activeSystemPrompt });

            // This shortcut needs both conditions. On a first turn with a non-empty history, the
            // general path below runs instead, and contextPayload replaces the newest user
            // message.
            if (isFirstTurn && history.Count == 0)
            {
                messages.Add(BuildApiMessageFromTextAndAttachments("user", payloadText, currentAttachments));
                return messages;
            }

            // The image budget is charged with the current attachments first. Example with 2
            // current images, walking from newest to oldest: a message with 2 brings it to 4 and
            // is included; the next with 2 would make 6 and is skipped; one with 1 brings it to 5
            // and is included. These flags only choose which attachment lists are handed on, and
            // the text-only builder below drops them.
            int totalImages = currentAttachments.Count;
            var withImages = new List<(ChatMessage msg, bool includeImages)>();

            for (int i = history.Count - 1; i >= 0; i--)
            {
                var msg = history[i];

                // Die letzte Nachricht ist die leere Assistant-Nachricht die wir gerade befüllen
                if (msg == assistantMessage) continue;

                bool includeImages = false;

                if (msg.IsUser && msg.Attachments.Count > 0)
                {
                    if (totalImages + msg.Attachments.Count <= MaxImagesInHistory)
                    {
                        includeImages = true;
                        totalImages += msg.Attachments.Count;
                    }
                }

                // Inserting at index 0 during the backward walk restores chronological order, so
                // the API gets the oldest message first while the budget favours the newest.
                withImages.Insert(0, (msg, includeImages));
            }

            for (int i = 0; i < withImages.Count; i++)
            {
                var (msg, includeImages) = withImages[i];
                // Only the final entry, and only if it is a user message, is rebuilt from
                // payloadText and the current attachments instead of its stored content. If the
                // final entry is an assistant message, it is sent as is, and no new user message
                // is added.
                bool isLast = i == withImages.Count - 1 && msg.IsUser;

                if (isLast)
                {
                    messages.Add(BuildApiMessageFromTextAndAttachments("user", payloadText, currentAttachments));
                }
                else if (msg.IsUser)
                {
                    var imagesToSend = includeImages ? msg.Attachments.ToList() : new List<ChatAttachment>();
                    messages.Add(BuildApiMessageFromTextAndAttachments("user", msg.Content, imagesToSend));
                }
                else
                {
                    messages.Add(new ChatMessage_DeepSeek { Role = "assistant", Content = msg.Content });
                }
            }

            // This happens when every history entry was assistantMessage itself and was skipped,
            // so the request still carries one user message.
            if (messages.Count == 1) // Nur System-Message
            {
                messages.Add(BuildApiMessageFromTextAndAttachments("user", payloadText, currentAttachments));
            }

            return messages;
        }

        private static ChatMessage_DeepSeek BuildApiMessageFromChatMessage(
            ChatMessage message,
            bool includeImages = true)
        {
            var role = message.IsUser ? "user" : "assistant";

            if (includeImages && message.Attachments.Count > 0)
            {
                return BuildApiMessageFromTextAndAttachments(
                    role,
                    message.Content,
                    message.Attachments.ToList());
            }

            return new ChatMessage_DeepSeek { Role = role, Content = message.Content };
        }

        /// <summary>
        /// Both branches return the same text-only message. The attachments never reach the API,
        /// whatever their count, while role and text pass through unchanged.
        /// </summary>
        private static ChatMessage_DeepSeek BuildApiMessageFromTextAndAttachments(
            string role,
            string text,
            List<ChatAttachment> attachments)
        {
            // Wir bauen die Historie lokal zusammen – das Bild bleibt "im Chat",
            // muss aber nicht zur API gesendet werden.

            if (attachments.Count == 0)
            {
                return new ChatMessage_DeepSeek { Role = role, Content = text };
            }

            // Wir setzen nur den Text in die API-Message,
            // das Bild existiert nur im lokalen Chat-Objekt

            return new ChatMessage_DeepSeek
            {
                Role = role,
                Content = text
            };
        }

        private static ChatMessage_DeepSeek BuildApiMessage(ChatMessage message)
        {
            var role = message.IsUser ? "user" : "assistant";
            if (message.Attachments.Count > 0)
            {
                return BuildApiMessage(role, message.Content, message.Attachments.ToList());
            }

            return new ChatMessage_DeepSeek { Role = role, Content = message.Content };
        }

        private static ChatMessage_DeepSeek BuildApiMessage(
            string role,
            string text,
            List<ChatAttachment> attachments)
        {
            if (attachments.Count == 0)
            {
                return new ChatMessage_DeepSeek { Role = role, Content = text };
            }

            var contentItems = new List<object>();

            if (!string.IsNullOrWhiteSpace(text))
            {
                contentItems.Add(new { type = "text", text = text });
            }

            foreach (var image in attachments)
            {
                if (string.IsNullOrWhiteSpace(image.Base64)) continue;

                var mimeType = string.IsNullOrWhiteSpace(image.MimeType) ? "image/jpeg" : image.MimeType;
                contentItems.Add(new
                {
                    type = "image_url",
                    image_url = new { url = $"data:{mimeType};base64,{image.Base64}" }
                });
            }

            if (contentItems.Count == 0)
            {
                contentItems.Add(new { type = "text", text = string.Empty });
            }

            return new ChatMessage_DeepSeek { Role = role, Content = contentItems };
        }

        private static ChatMessage_DeepSeek BuildApiMessageFromChatMessage(ChatMessage message)
        {
            var role = message.IsUser ? "user" : "assistant";
            if (message.Attachments.Count > 0)
            {
                return BuildApiMessageFromTextAndAttachments(role, message.Content, message.Attachments.ToList());
            }

            return new ChatMessage_DeepSeek { Role = role, Content = message.Content };
        }

        /// <summary>
        /// Streamt kumulierten Content aus OpenAI-kompatiblen SSE-Streams zurück in die ChatMessage.
        /// </summary>
        private async Task ProcessStreamAsync(HttpResponseMessage response, ChatMessage assistantMessage, CancellationToken cancellationToken)
        {
            var contentBuilder = new StringBuilder();

            // The response stream and reader are disposed when the method exits, including when it
            // exits by exception or cancellation.
            using var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
            using var reader = new StreamReader(stream);

            // The loop ends at end of stream or at the "[DONE]" marker, whichever comes first.
            while (!reader.EndOfStream)
            {
                // Cancellation is checked before each line and throws, leaving assistantMessage
                // with the last text already pushed.
                cancellationToken.ThrowIfCancellationRequested();

                var line = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);

                // Blank separator lines and any non-data event lines are skipped; only "data:"
                // lines carry chunks.
                if (string.IsNullOrEmpty(line) || !line.StartsWith("data:"))
                    continue;

                // For example, "data: [DONE]" yields "[DONE]", and "data: {...}" yields the JSON
                // object.
                var payload = line.Substring("data:".Length).Trim();

                if (payload == "[DONE]")
                    break;

                try
                {
                    // Uses the shared snake_case options, so JSON names such as choices and delta
                    // bind to the DTO properties.
                    var chunk = JsonSerializer.Deserialize<StreamingChunk_DeepSeek>(payload, _jsonOptions);

                    // Only the first choice is read. Chunks without choices skip the text step but
                    // still reach the usage check below.
                    if (chunk?.Choices != null && chunk.Choices.Count > 0)
                    {
                        var delta = chunk.Choices[0].Delta;

                        if (!string.IsNullOrEmpty(delta?.Content))
                        {
                            contentBuilder.Append(delta.Content);

                            // UI-Update auf dem Hauptthread
                            var currentContent = contentBuilder.ToString();
                            // The snapshot is taken before the lambda, and the full accumulated
                            // text is assigned each time, not just the delta. For example, the
                            // deltas "Hel" and "lo" produce "Hel" and then "Hello". Awaiting the
                            // dispatch keeps the updates in arrival order.
                            await MainThread.InvokeOnMainThreadAsync(() =>
                            {
                                assistantMessage.Content = currentContent;
                            });
                        }
                    }

                    // Usage ist typischerweise am Ende des Streams vorhanden
                    if (chunk?.Usage != null)
                    {
                        LogUsage(chunk.Usage);
                    }
                }
                catch (JsonException)
                {
                    // Ungültige/teilweise Chunks überspringen
                }
            }
        }

        private static void LogUsage(UsageInfo_DeepSeek usage)
        {
        }
    }
}
