/*
 * Contract for an AI chat backend. It streams a reply into a given assistant message from user
 * text, attachments and earlier history, with optional context input and cancellation, and it can
 * clear its conversation.
 */
using INTspector5MAUI.Helpers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace INTspector5MAUI.Services
{
    public interface IChatService
    {
        AiProvider Provider { get; }
        Task StreamResponseAsync(ChatMessage assistantMessage, string userText,
                                 List<ChatAttachment> attachments,
                                 List<ChatMessage> conversationHistory,
                                 bool isContextInput = false, string contextPayload = null,
                                 CancellationToken cancellationToken = default);
        void ResetConversation();
    }
}
