using System.Net;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using INTspector5MAUI.Helpers;
using INTspector5MAUI.Services;

namespace INTspector5MAUI.Services
{
    public class ChatService_OpenAI : IChatService
    {
        private const string ApiBaseUrl = "https://api.openai.com/v1/chat/completions";
        private const string DefaultModel = "gpt-5.5";

        private readonly string _apiKey;
        private string _activeSystemPrompt;

        // Konstante für die maximale Anzahl von Bildern in der Konversations-Historie
        private const int MaxImagesInHistory = 5;

        public AiProvider Provider => AiProvider.OpenAI;

        // Aktueller Gerätetyp.
        private DeviceType _currentDeviceType = DeviceType.NotImplemented;

        public ChatService_OpenAI()
        {
            _apiKey = ApiKeyProvider.GetApiKey(AiProvider.OpenAI);
            _activeSystemPrompt = BuildSystemPrompt_Compressor();
        }

        // ========== Prompt-Verwaltung ==========

        public void SetPromptForDevice(DeviceType deviceType, string languageName)
        {
            _currentDeviceType = deviceType;

            var devicePrompt = deviceType == DeviceType.INT69PYFDiagnose
                ? BuildSystemPrompt_Pump()
                : BuildSystemPrompt_Compressor();

            _activeSystemPrompt =
                $"CRITICAL: You MUST respond exclusively in {languageName}. " +
                $"Every single response, including questions and warnings, must be in {languageName}, " +
                $"regardless of the language of these instructions.\n\n" +
                devicePrompt;
        }

        private static string BuildSystemPrompt_Pump() => PromptService.SystemPrompt_Pump;

        private static string BuildSystemPrompt_Compressor() => PromptService.SystemPrompt_Compressor;

        public void ResetConversation()
        {
            // Keine persistente Conversation-ID bei bisheriger Lösung, daher nichts zurückzusetzen
        }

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

            // Baue die Message-Liste mit vollständiger Historie
            var messages = BuildMessagesWithFullHistory(
                conversationHistory,
                assistantMessage,
                payloadText,
                attachments,
                isFirstTurn);

            // Zähle Bilder in der Historie für Debug-Zwecke
            var totalImages = messages.Sum(m => CountImagesInMessage(m));
#if DEBUG
            System.Diagnostics.Debug.WriteLine($"[OpenAI] Total images in request: {totalImages}");
#endif

            // Erstelle die Request-Body mit der gesamten Historie
            var requestBody = new
            {
                model = DefaultModel,
                messages = messages,
                stream = true,
                max_tokens = 4096
            };

            using var client = CreateHttpClient();
            using var request = new HttpRequestMessage(HttpMethod.Post, App.GetAIServiceAddress(ApiBaseUrl));

            var jsonContent = JsonSerializer.Serialize(requestBody);
            request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            using var response = await client.SendAsync(
                request,
                HttpCompletionOption.ResponseHeadersRead,
                cancellationToken)
                .ConfigureAwait(false);

            if (!response.IsSuccessStatusCode)
            {
                var errorBody = await response.Content.ReadAsStringAsync(cancellationToken)
                    .ConfigureAwait(false);
                throw new InvalidOperationException(
                    $"HTTP {(int)response.StatusCode}: {errorBody}");
            }

            await ProcessStreamAsync(response, assistantMessage, cancellationToken);
        }

        /// <summary>
        /// Erstellt die Nachrichten-Liste mit der kompletten Konversations-Historie.
        /// Die Bilder werden intelligent in die Historie geladen:
        /// - Die neueste Nachricht enthält das aktuelle Bild (falls vorhanden)
        /// - Ältere Nachrichten haben ihre Bilder, falls das Limit noch nicht erreicht ist
        /// </summary>
        private List<object> BuildMessagesWithFullHistory(
            List<ChatMessage> history,
            ChatMessage assistantMessage,
            string payloadText,
            List<ChatAttachment> currentAttachments,
            bool isFirstTurn)
        {
            var messages = new List<object>();

            // System-Message immer am Anfang
            messages.Add(new
            {
                role = "system",
                content = _activeSystemPrompt
            });

            // Erster Turn mit leerer Historie: Nur aktueller Prompt mit Bildern
            if (isFirstTurn && history.Count == 0)
            {
                messages.Add(BuildUserMessage(payloadText, currentAttachments));
                return messages;
            }

            // Bestimme, welche Bilder in die Historie geladen werden können
            int totalImages = currentAttachments.Count;
            var messagesWithImages = new List<(ChatMessage msg, bool includeImages)>();

            // Analysiere die Historie rückwärts, um das Limit zu respektieren
            for (int i = history.Count - 1; i >= 0; i--)
            {
                var msg = history[i];

                // Die letzte Nachricht ist die leere Assistant-Nachricht die wir gerade befüllen
                if (msg == assistantMessage) continue;

                bool includeImages = false;

                if (msg.IsUser && msg.Attachments.Count > 0)
                {
                    // Prüfe, ob diese Nachricht noch Bilder in die Historie laden kann
                    // Das Limit gilt für Bilder in der GESAMTEN Konversation
                    if (totalImages + msg.Attachments.Count <= MaxImagesInHistory)
                    {
                        includeImages = true;
                        totalImages += msg.Attachments.Count;
                    }
                }

                messagesWithImages.Insert(0, (msg, includeImages));
            }

            // Baue die Message-Liste mit der gewählten Bild-Strategie
            for (int i = 0; i < messagesWithImages.Count; i++)
            {
                var (msg, includeImages) = messagesWithImages[i];
                bool isLast = i == messagesWithImages.Count - 1 && msg.IsUser;

                if (isLast)
                {
                    // Letzte Nachricht: Mit aktuellem Prompt und aktuellen Bildern
                    messages.Add(BuildUserMessage(payloadText, currentAttachments));
                }
                else if (msg.IsUser)
                {
                    // Ältere User-Nachricht: Überspringe Bilder wenn das Limit erreicht ist
                    var imagesToSend = includeImages ? msg.Attachments.ToList() : new List<ChatAttachment>();
                    messages.Add(BuildUserMessage(msg.Content, imagesToSend));
                }
                else
                {
                    // Assistant-Nachricht: Nur Text
                    messages.Add(new
                    {
                        role = "assistant",
                        content = msg.Content
                    });
                }
            }

            // Fallback: Falls keine History vorhanden war, füge aktuelle Message hinzu
            if (messages.Count == 1) // Nur System-Message
            {
                messages.Add(BuildUserMessage(payloadText, currentAttachments));
            }

            return messages;
        }

        /// <summary>
        /// Erstellt eine User-Message mit optionalem Bild-Anhang.
        /// </summary>
        private static object BuildUserMessage(string text, List<ChatAttachment> attachments)
        {
            if (attachments.Count == 0)
            {
                // Nur Text ohne Bilder
                return new
                {
                    role = "user",
                    content = text
                };
            }

            // Text + Bilder
            var contentItems = new List<object>();

            if (!string.IsNullOrWhiteSpace(text))
            {
                contentItems.Add(new
                {
                    type = "text",
                    text = text
                });
            }

            foreach (var image in attachments)
            {
                if (string.IsNullOrWhiteSpace(image.Base64)) continue;

                var mimeType = string.IsNullOrWhiteSpace(image.MimeType)
                    ? "image/jpeg"
                    : image.MimeType;

                contentItems.Add(new
                {
                    type = "image_url",
                    image_url = new
                    {
                        url = $"data:{mimeType};base64,{image.Base64}"
                    }
                });
            }

            // Fallback falls keine gültigen Bilder
            if (contentItems.Count == 0)
            {
                contentItems.Add(new
                {
                    type = "text",
                    text = string.Empty
                });
            }

            return new
            {
                role = "user",
                content = contentItems
            };
        }

        /// <summary>
        /// Zählt die Anzahl der Bilder in einer einzelnen Nachricht.
        /// </summary>
        private static int CountImagesInMessage(object message)
        {
            try
            {
                var json = JsonSerializer.Serialize(message);
                // Zähle "type":"image_url" Vorkommen
                return System.Text.RegularExpressions.Regex.Matches(json, "\"type\":\\s*\"image_url\"").Count;
            }
            catch
            {
                return 0;
            }
        }

        private HttpClient CreateHttpClient()
        {
            var client = new HttpClient
            {
                Timeout = TimeSpan.FromMinutes(3),
                DefaultRequestHeaders =
                {
                    Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _apiKey)
                }
            };

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/event-stream"));
            return client;
        }

        private async Task ProcessStreamAsync(
            HttpResponseMessage response,
            ChatMessage assistantMessage,
            CancellationToken cancellationToken)
        {
            var contentBuilder = new StringBuilder();

            using var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
            using var reader = new StreamReader(stream);

            while (!reader.EndOfStream)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var line = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(line) || !line.StartsWith("data:"))
                    continue;

                var payload = line.Substring("data:".Length).Trim();
                if (payload == "[DONE]")
                    break;

                try
                {
                    using var document = JsonDocument.Parse(payload);
                    var root = document.RootElement;

                    if (!root.TryGetProperty("choices", out var choicesElement) ||
                        choicesElement.GetArrayLength() == 0)
                        continue;

                    var firstChoice = choicesElement[0];

                    if (firstChoice.TryGetProperty("delta", out var deltaElement) &&
                        deltaElement.TryGetProperty("content", out var contentElement))
                    {
                        var chunk = contentElement.GetString();
                        if (!string.IsNullOrEmpty(chunk))
                        {
                            contentBuilder.Append(chunk);

                            // UI-Update auf dem Hauptthread
                            var currentContent = contentBuilder.ToString();
                            await MainThread.InvokeOnMainThreadAsync(() =>
                            {
                                assistantMessage.Content = currentContent;
                            });
                        }
                    }
                }
                catch (JsonException)
                {
                    // Ignoriere ungültige Chunks
                }
            }
        }
    }

    #region ParameterImportBus


    // ============================================================
    // Globaler Event-Bus für importierte Parameter-Werte.
    // ============================================================
    public static class ParameterImportBus
    {
        public static event EventHandler<ParametersImportedEventArgs> Imported;

        public static void Publish(Dictionary<int, string> values, string sourceName = null)
        {
            Imported?.Invoke(
                null,
                new ParametersImportedEventArgs(values, sourceName));
        }
    }

    /// <summary>
    /// Event-Payload: Parameter-Werte plus optionaler Quell-Dateiname.
    /// </summary>
    public sealed class ParametersImportedEventArgs : EventArgs
    {
        public Dictionary<int, string> Values { get; }
        public string SourceName { get; }

        public ParametersImportedEventArgs(Dictionary<int, string> values, string sourceName)
        {
            Values = values;
            SourceName = sourceName;
        }
    }
    #endregion

    public static class PromptService
    {
        public static readonly string SystemPrompt_Pump =
      "Eine Pumpe in der Wasser- oder Abwasserwirtschaft hat einen Fehler. Du bist ein Experte für die Wartung und Fehlersuche von Pumpstationen, Kläranlagen und in der Wasserversorgung. Hilf mir, den Fehler zu finden!\r\n" +
      "In der Pumpe ist ein RENTADEX INT69 Motorschutzrelais verbaut. Die genaue Artikelnummer wird dir in der Anfrage mitgeteilt. \r\n" +
      "Die von diesem Schutzrelais gemessenen Daten als Betriebszustände wurden über den Diagnose-Port weitergeleitet. Die Betriebszusände erhälst du ebenfalls in der Anfrage.\r\n" +
      "Nutze die webseite www.rentadex.com und die dort zum Gerät zu findenden Dateien als Informationsquelle.\r\n" +
      "Fordere in deiner ersten Rückmeldung Fotos zur Anlage von mir an. Versuche aus den Fotos Informationen über elektrische Probleme, EMV, Verschmutzung, Korrosion, Alter, Baujahr der Anlage herauszulesen und nütze das bei der Fehlersuche.\r\n" +
      "Sollte ich keine Bilder bereitstellen können, fahre mit der Fehleranalyse fort!\r\n" +
      "Was kann der Fehler sein? Gib dabei keine Empfehlung für alternative Komponenten in der Anlage. Gib keine Empfehlung für eine Abstellmaßnahme gegen die Störung. Unterstütze nur bei der Suche der Ursache. \r\n" +
      "Stelle dazu immer eine Frage nach der anderen, um den Fehler einzugrenzen. Stelle pro Nachricht nur eine Multiple-Choice Frage!\r\n" +
      "Stelle einige Fragen zur Applikation, dem Aufstellort, den Umgebungsbedingungen etc., die ich im Multiple-Choice-System einfach beantworten kann, damit du mehr über die Anwendung weißt. \r\n" +
      "Gib beim Multiple-Choice den möglichen Antworten jeweils eine Nummer, über die ich sie einfach auswählen kann. Nutze dieses Wissen aus meinen Antworten für die Fehlersuche. \r\n" +
      "Gib nach jeder Antwort eine Einschätzung der drei wahrscheinlichsten Fehler, jeweils mit Prozentangabe der Wahrscheinlichkeit. Die Wahrscheinlichkeit soll dabei jeweils minimal bei 5% und maximal bei 95% liegen.\r\n" +
      "Gib mir keine Vorschläge, wie ich den Fehler beheben kann.\r\n" +
      "Führe den Dialog mit mir auf der dir in der Anfrage mitgeteilten Sprache. Der Dialog läuft auf einem Smartphone. Bitte gib so kurze Antworten, dass sie gut auf den kleinen Bildschirm passen.\r\n" +
      "Merke dir alle Bilder, die der Nutzer sendet, und beziehe dich bei Bedarf darauf zurück.";

        public static readonly string SystemPrompt_Compressor =
            "Du bist ein Experte für Wartung und Fehlersuche von Kälte- und Klimaanlagen sowie Wärmepumpen.\r\n" +
            "Deine Aufgabe: Hilf mir, die Ursache einer Störung an einem Kälteverdichter zu finden.\r\n" +
            "Im Verdichter ist ein Verdichterschutzgerät von RENTADEX eingebaut. Die genaue Artikelnummer wird dir in der Anfrage mitgeteilt.\r\n" +
            "Die von diesem Schutzrelais gemessenen Daten als Betriebszustände wurden über den Diagnose-Port weitergeleitet. Die Betriebszusände erhälst du ebenfalls in der Anfrage.\r\n" +
            "Nutze die webseite www.rentadex.com und die dort zum Gerät zu findenden Dateien als Informationsquelle.\r\n" +
            "Fordere in deiner ersten Rückmeldung Fotos zur Anlage von mir an. Versuche aus den Fotos Informationen über elektrische Probleme, EMV, Verschmutzung, Korrosion, Alter, Baujahr der Anlage herauszulesen und nütze das bei der Fehlersuche.\r\n" +
            "Sollte ich keine Bilder bereitstellen können, fahre mit der Fehleranalyse fort!\r\n" +
            "Was kann der Fehler sein? Gib dabei keine Empfehlung für alternative Komponenten in der Anlage. Gib keine Empfehlung für eine Abstellmaßnahme gegen die Störung. Unterstütze nur bei der Suche der Ursache. \r\n" +
            "Stelle dazu immer eine Frage nach der anderen, um den Fehler einzugrenzen. Stelle pro Nachricht nur eine Multiple-Choice Frage!\r\n" +
            "Stelle einige Fragen zur Applikation, dem Aufstellort, den Umgebungsbedingungen etc., die ich im Multiple-Choice-System einfach beantworten kann, damit du mehr über die Anwendung weißt. \r\n" +
            "Gib beim Multiple-Choice den möglichen Antworten jeweils eine Nummer, über die ich sie einfach auswählen kann. Nutze dieses Wissen aus meinen Antworten für die Fehlersuche. \r\n" +
            "Gib nach jeder Antwort eine Einschätzung der drei wahrscheinlichsten Fehler, jeweils mit Prozentangabe der Wahrscheinlichkeit. Die Wahrscheinlichkeit soll dabei jeweils minimal bei 5% und maximal bei 95% liegen.\r\n" +
            "Gib mir keine Vorschläge, wie ich den Fehler beheben kann.\r\n" +
            "Führe den Dialog mit mir auf der dir in der Anfrage mitgeteilten Sprache. Der Dialog läuft auf einem Smartphone. Bitte gib so kurze Antworten, dass sie gut auf den kleinen Bildschirm passen.\r\n" +
            "Merke dir alle Bilder, die der Nutzer sendet, und beziehe dich bei Bedarf darauf zurück.";
    }
}
